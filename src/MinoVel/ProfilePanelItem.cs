/*
 * Gives a profile panel entry value equality: two items match when their Type values are equal and
 * their Text values are equal under ordinal comparison, and the hash mixes both fields so that
 * equal items hash alike.
 */
using System;

namespace MinoVel
{
    class ProfilePanelItem : IEquatable<ProfilePanelItem>
    {
        public ProfilePanelItem(string text, ProfilePanelItemType type)
        {
            // Rejects values that are not named enum members, such as an arbitrary integer cast to
            // the enum type.
            if (!Enum.IsDefined(typeof(ProfilePanelItemType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            this.Text = text;
            this.Type = type;
        }

        public string Text { get; private set; }

        public ProfilePanelItemType Type { get; private set; }

        public bool Equals(ProfilePanelItem other)
        {
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            if (this.Type != other.Type)
                return false;

            // The comparison is case-sensitive, and two null texts count as equal.
            return string.Equals(this.Text, other.Text, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            var item = obj as ProfilePanelItem;
            if (item == null)
            {
                return false;
            }

            return this.Equals(item);
        }

        /// <summary>
        /// Two items are equal if their types are equal and their texts are equal.
        /// </summary>
        public static bool operator == (ProfilePanelItem item1, ProfilePanelItem item2)
        {
            // The object casts keep this check from calling this operator again; object.Equals is
            // true only when both operands are null.
            if ((object)item1 == null || ((object)item2) == null)
                return object.Equals(item1, item2);

            return item1.Equals(item2);
        }

        public static bool operator !=(ProfilePanelItem item1, ProfilePanelItem item2)
        {
            if ((object)item1 == null || ((object)item2) == null)
                return !object.Equals(item1, item2);

            return !(item1.Equals(item2));
        }

        public override int GetHashCode()
        {
            // A null Text adds 0, so items with a null Text still get a hash code.
            return (int)(unchecked(17 * 23) + this.Type.GetHashCode()) * 23 + (this.Text == null ? 0 : this.Text.GetHashCode());
        }
    }
}
