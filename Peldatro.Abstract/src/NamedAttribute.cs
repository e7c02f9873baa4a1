/*
 * Holds the display name and short name for enum fields or properties.
 */
using System;

namespace Peldatro.Abstract
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NamedAttribute : Attribute
    {
        public string Name { get; }
        public string ShortName { get; }
        public NamedAttribute(string name)
        {
            // With a null or empty name, both properties stay null, and ToName then returns an
            // empty string.
            if (!string.IsNullOrEmpty(name))
            {
                this.Name = name;
                // For example, "外墙面" gives the short name "外".
                this.ShortName = Name.Substring(0, 1);
            }
        }
        public NamedAttribute(string name, string shortname)
        {
            if (!string.IsNullOrEmpty(name))
            {
                this.Name = name;
                // Only a null shortname falls back to the first character.
                this.ShortName = shortname ?? Name.Substring(0, 1);
            }
        }
    }
}
