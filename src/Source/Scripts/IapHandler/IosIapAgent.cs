/*
 * Splits comma-joined strings into store product data or purchase results and forwards them to the
 * IosIapHandler given through SetHandler, which must be set before any message arrives.
 */
using UnityEngine;

public class IosIapAgent : MonoBehaviour
{
    IosIapHandler mHandler;

    public void SetHandler(IosIapHandler handler)
    {
        mHandler = handler;
    }

    private void SendIapInformations(string combined)
    {
        string[] separate = combined.Split(',');
        // Each product takes four fields (identifier, price, symbol, code), so 9 parts give a
        // count of 2 and the last part is ignored.
        int count = separate.Length / 4;
        IosIapHandler.ProductInfo[] infos = new IosIapHandler.ProductInfo[count];
        for (int i = 0; i < count; ++i)
        {
            infos[i] = new IosIapHandler.ProductInfo();
            infos[i].identifier = separate[i * 4];
            infos[i].price = float.Parse(separate[i * 4 + 1], System.Globalization.CultureInfo.InvariantCulture);
            infos[i].symbol = separate[i * 4 + 2];
            infos[i].code = separate[i * 4 + 3];
        }

        mHandler.OnGetIapInformations(infos);
    }

    private void OnIapComplete(string combined)
    {
        string[] separate = combined.Split(',');
        mHandler.OnIapComplete(separate[0], separate[1]);
    }

    private void OnIapFailed(string error)
    {
        mHandler.OnIapFailed(error);
    }
}
