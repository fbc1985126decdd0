/*
 * Wraps an int id as a value type whose equality and hash both come from that int alone, so equal
 * ids match as dictionary or set keys; Equals(object) returns false for null or for anything that
 * is not an ObjectId.
 */
using UnityEngine;
using System;

namespace Defense
{
    [Serializable]
    public struct ObjectId : IEquatable<ObjectId>
    {
        public int value;
        public ObjectId(int value)
        {
            this.value = value;
        }

        public bool Equals(ObjectId other)
        {
            return this.value == other.value;
        }

        public override bool Equals(object otherObj)
        {
            ObjectId? nullable = otherObj as ObjectId?;
            return nullable.HasValue && this.Equals(nullable.Value);
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }
    }
}
