/*
 * Shows an ISocialEntry's avatar on a mesh renderer's material, falling back to the material's
 * original texture. Setting Entry captures that original texture once, moves the status-change
 * subscription from the old entry to the new one, and either applies a cached avatar or starts a
 * fetch. ProfilePictureStatusChanged then swaps in the fetched avatar or restores the original.
 */
using UnityEngine;

public class SocialProfilePictureToRendererHandler : MonoBehaviour
{
    public MeshRenderer picture;

    private ISocialEntry entry;

    private bool initialized;

    private Texture originalPicture;

    public ISocialEntry Entry
    {
        get{ return entry; }
        set{ SetEntryToTrack(value); }
    }

    private void SetEntryToTrack(ISocialEntry e)
    {
        Initialize();

        if(entry != null)
        {
            entry.ProfilePictureStatusChangedListeners -= ProfilePictureStatusChanged;
        }

        entry = e;

        if(entry != null)
        {
            InitializePicture();
        }
        else
        {
            SetupPicture(originalPicture);
        }
    }

    private void OnDestroy()
    {
        if(entry == null)
        {
            return;
        }

        entry.ProfilePictureStatusChangedListeners -= ProfilePictureStatusChanged;
    }

    private void Initialize()
    {
        // Runs only on the first Entry assignment, so the remembered texture is the one the
        // material had before any avatar was applied.
        if(initialized)
        {
            return;
        }

        initialized = true;

        if(picture == null || picture.material == null)
        {
            return;
        }

        originalPicture = picture.material.mainTexture;
    }

    private void InitializePicture()
    {
        if(picture == null)
        {
            return;
        }

        // Removing before adding keeps a single subscription when the same entry is assigned
        // twice.
        entry.ProfilePictureStatusChangedListeners -= ProfilePictureStatusChanged;
        entry.ProfilePictureStatusChangedListeners += ProfilePictureStatusChanged;

        Texture2D tex = entry.TryToGetUserAvatar();
        // With no cached avatar yet, the original picture is shown now and the avatar is
        // requested; its arrival is reported through ProfilePictureStatusChanged.
        if(tex == null)
        {
            SetupPicture(originalPicture);

            entry.FetchUserAvatar();
        }
        else
        {
            SetupPicture(tex);
        }
    }

    private void ProfilePictureStatusChanged(bool v)
    {
        if(!v)
        {
            SetupPicture(originalPicture);
        }
        else
        {
            Texture2D tex = entry.TryToGetUserAvatar();
            SetupPicture(tex);
        }
    }

    private void SetupPicture(Texture pic)
    {
        // A null texture leaves the current picture unchanged, so a missing avatar or missing
        // original never blanks the renderer.
        if(picture == null || picture.material == null || pic == null)
        {
            return;
        }

        picture.material.mainTexture = pic;
    }
}
