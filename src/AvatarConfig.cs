/*
 * Holds the avatar table as a ScriptableObject asset and answers lookups and orderings over it.
 * Entries are addressed by their position in the avatars list, not by id, and compare and
 * compareQuality both build on getAvatar. getAvatarCount and getDressCount count entries whose pos
 * is 1 or 2 and keep the result in unserialized fields, so list edits made after a count is cached
 * are not seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AvatarConfig : ScriptableObject
{
    private int avatarCount = 0;
    private int dressCount = 0;
    [SerializeField]
    public List<Avatar> avatars = new List<Avatar>();

    [Serializable]
    public class Avatar
    {
        public int id;
        public string name;
        public string icon;
        public string pic;
        public int quality;
        public int gold;
        public int position;
        public int index;
        public int pos;
    }

    public Avatar getAvatar(int index)
    {
        return avatars[index];
    }

    public bool compare(int a, int b)
    {
        var aa = getAvatar(a);
        var bb = getAvatar(b);
        if (aa.index > bb.index)
        {
            return true;
        }

        return false;
    }
    public bool compareQuality(int a, int b)
    {
        var aa = getAvatar(a);
        var bb = getAvatar(b);
        if (aa.quality > bb.quality)
        {
            return true;
        }

        if (aa.quality < bb.quality)
        {
            return false;
        }

        if (aa.index > bb.index)
        {
            return true;
        }

        return false;
    }

    public int getAvatarCount()
    {
        // A cached zero is treated as not yet counted, so when no entry has pos 1 the scan runs
        // again on every call.
        if (avatarCount > 0)
        {
            return this.avatarCount;
        }
        foreach (var item in avatars)
        {
            if (item.pos == 1)//头像
            {
                avatarCount++;
            }
        }
        return this.avatarCount;
    }

    public int getDressCount()
    {
        if (dressCount > 0)
        {
            return this.dressCount;
        }
        foreach (var item in avatars)
        {
            if (item.pos == 2)//皮肤
            {
                dressCount++;
            }
        }
        return this.dressCount;
    }
}
