/*
 * Owns profile textures keyed by social user info. Replacing, removing or clearing an entry
 * destroys its texture, and CleanupCache empties everything once the count reaches 200.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialPictureCache 
{
    private readonly Dictionary<SocialUserInformation, Texture2D> picturesLoadedToCache = new Dictionary<SocialUserInformation, Texture2D>();
    protected const int CountToClearPicturesOnCleanup = 200;

    public void LoadPictureToCache(SocialUserInformation id, Texture2D pic)
    {
        // Destroys any previous texture for this id before storing the new one.
        RemoveEntryFromCache(id);
       
        picturesLoadedToCache[id] = pic;
    }

    public Texture2D GetPicFromCacheByID(SocialUserInformation id)
    {
        return picturesLoadedToCache.ContainsKey(id) ? picturesLoadedToCache[id] : null;
    }

    public bool EntryIsFoundInCache(ISocialEntry entry)
    {
        return picturesLoadedToCache.ContainsKey(entry.UserInformation);
    }

    public void ClearCache()
    {
        foreach (var tex in picturesLoadedToCache)
        {
            // Cached textures are destroyed, so callers must not keep using ones taken from the
            // cache.
            Object.Destroy(tex.Value);
        }
        picturesLoadedToCache.Clear();
    }

    public void CleanupCache()
    {
        // All or nothing: at 199 entries nothing is freed, and at 200 every texture is destroyed.
        if (picturesLoadedToCache.Count >= CountToClearPicturesOnCleanup)
        {
            ClearCache();
        }
    }

    public void RemoveEntryFromCache(SocialUserInformation id)
    {
        if (!picturesLoadedToCache.ContainsKey(id))
        {
            return;
        }

        Object.Destroy(picturesLoadedToCache[id]);
        picturesLoadedToCache.Remove(id);
    }
}
