/*
 * Keeps a singleton table of named on/off flags, where HasCapabilityBeenSet tells a flag that was
 * never set apart from one set to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class CapabilityManager : Singleton<CapabilityManager>
{
    public const string CapabilityRenderTarget = "C_RT";

    protected Dictionary<string, bool> capabilities = new Dictionary<string, bool>();

    public void SetCapability(string capability, bool value)
    {
        capabilities[capability] = value;
    }

    public bool HasCapabilityBeenSet(string capability)
    {
        return capabilities.ContainsKey(capability);
    }

    public bool IsSupported(string capability)
    {
        // A flag that was never set counts as unsupported.
        return capabilities.ContainsKey(capability) && capabilities[capability];
    }
}
