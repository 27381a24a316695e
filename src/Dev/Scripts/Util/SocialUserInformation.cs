/*
 * Identifies a user by network and user id with value semantics. Equals, == and the hash depend on
 * exactly those two fields, which lets instances serve as keys in the monsu id maps and the
 * picture cache.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class SocialUserInformation : IEquatable<SocialUserInformation>
{
    public enum SocialNetworkIdentifier
    {
        Facebook,
        Gamecenter,
        None
    }

    public SocialUserInformation(SocialNetworkIdentifier networkId, string userId)
    {
        NetworkId = networkId;
        UserID = userId;
    }

    public string UserID { get; private set; }
    public SocialNetworkIdentifier NetworkId { get; private set; }

    public override int GetHashCode()
    {
        // Hashing needs a non-null UserID, though Equals accepts null ids.
        return this.UserID.GetHashCode() * 37 + this.NetworkId.GetHashCode();
    }

    public override bool Equals(object o)
    {
        var other = o as SocialUserInformation;
        if (other == null) { return false; }

        return Equals(other);
    }

    public bool Equals(SocialUserInformation other)
    {
        if (ReferenceEquals(other, null)) { return false; }
        if (ReferenceEquals(this, other)) { return true; }

        if (NetworkId != other.NetworkId) { return false; }
        if (!EqualityComparer<string>.Default.Equals(UserID, other.UserID)) { return false; }

        return true;
    }

    public static bool operator ==(SocialUserInformation left, SocialUserInformation right)
    {
        // Null on the left is handled before Equals is called, so two nulls compare equal and a
        // single null does not.
        if (ReferenceEquals(left, null))
        {
            if (ReferenceEquals(right, null)) { return true; }
            return false;
        }
        return left.Equals(right);
    }
    public static bool operator !=(SocialUserInformation left, SocialUserInformation right)
    {
        return !(left == right);
    }
}
