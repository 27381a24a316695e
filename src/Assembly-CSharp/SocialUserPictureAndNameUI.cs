/*
 * Shows a social user's first name and profile picture; a null user empties the name and restores
 * the picture handler's original texture.
 */
using UnityEngine;

public class SocialUserPictureAndNameUI : MonoBehaviour
{
    public SocialProfilePictureToRendererHandler picture;
    public ScalableText text;

    public void Setup(ISocialEntry user)
    {
        if(user == null)
        {
            text.Text = string.Empty;
            picture.Entry = null;
        }
        else
        {
            text.Text = user.FirstName;
            picture.Entry = user;
        }
    }
}
