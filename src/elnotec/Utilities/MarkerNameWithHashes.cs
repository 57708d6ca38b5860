using System;
using UnityEngine;

namespace elnotec.Utilities
{
    // They are manually "bundled" together like this for faster runtime comparisons.
    [Serializable]
    public struct MarkerNameType
    {
        [HideInInspector] public MarkerType type;
        [HideInInspector] public int hash;
        [HideInInspector] public string name;

        /// <summary> Contains the names for use with Enums. This array is used to resolve names to Enums by index. </summary>
        public static string[] enumNames = Enum.GetNames(typeof(MarkerType));

        public MarkerNameType(MarkerType markerType)
        {
            type = markerType;
            name = Enum.GetName(typeof(MarkerType), markerType);
            // The hash is derived from the name, so equal names always give equal hashes.
            hash = name.GetHashCode();
        }

        public MarkerNameType(string name)
        {
            type = (MarkerType)NameTypeUtils.GetMarkerTypeForName(name, enumNames);
            this.name = name;
            // Takes the name as given, even when no enum name matches. A null name throws at
            // GetHashCode.
            hash = name.GetHashCode();
        }

        public override string ToString()
        {
            return "NameType: " + type + " " + name+ " " + hash;
        }

    }

    public static class NameTypeUtils
    {
        /// <summary>
        /// Linear, exact, case-sensitive comparison. The index is returned as the enum value.
        /// </summary>
        public static int GetMarkerTypeForName(string name, string[] enumNames)
        {
            for (int i = 0; i < enumNames.Length; i++)
                if (name == enumNames[i])
                    return i;
            return 1;
        }
    }
}
