using UnityEngine;

/// <summary>
/// Shows the player how a social action went.
/// </summary>
public class SocialDialogShower : MonoBehaviour
{
    /// <summary>
    /// What is shown: the kind of result of the social action.
    /// </summary>
    public class DialogInformation
    {
        public enum InformationType
        {
            RequestSent,
            GiftClaimed,
            BragSent,
            Failed
        }

        public InformationType type;
    }
}
