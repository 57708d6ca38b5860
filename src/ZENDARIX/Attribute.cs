/*
 * Defines an attribute asset with an icon, two colours and a linked card base class, and maps
 * between attribute assets and the AttrTypes enum. Both directions look attributes up by name in
 * the static allAttributes registry, which DataInitializer fills from Resources keyed by asset
 * name. That registry must be filled before either lookup runs, and asset names must match the
 * enum member names exactly.
 */
using System.Collections.Generic;
using ZENDARIX.Logic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace ZENDARIX {
    [CreateAssetMenu(menuName = "Create Attribute")]
    public class Attribute : SerializedScriptableObject
    {
        /// <summary>
        /// Keyed by asset name; both lookups index it with the enum names, so a missing asset with
        /// one of those names throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, Attribute> allAttributes;

        public enum AttrTypes
        {
            Arbeten,
            Bostäder,
            Underhåll,
            Tomter,
            Attraktiv,
            Turism,
            TomterIAnspråk,
            LedigaTomter
        };

        /// <summary>
        /// Compares by reference against each registered entry in enum order; an attribute matching
        /// none is logged and reported as Arbeten, so a caller can't tell a miss from a real
        /// Arbeten.
        /// </summary>
        public static AttrTypes GetAttrType(Attribute attr) {

            if(attr == allAttributes["Arbeten"])
                return AttrTypes.Arbeten;

            else if(attr == allAttributes["Bostäder"])
                return AttrTypes.Bostäder;

            else if(attr == allAttributes["Underhåll"])
                return AttrTypes.Underhåll;

            else if(attr == allAttributes["Tomter"])
                return AttrTypes.Tomter;

            else if(attr == allAttributes["Attraktiv"])
                return AttrTypes.Attraktiv;

            else if(attr == allAttributes["Turism"])
                return AttrTypes.Turism;

            else if(attr == allAttributes["TomterIAnspråk"])
                return AttrTypes.TomterIAnspråk;

            else if(attr == allAttributes["LedigaTomter"])
                return AttrTypes.LedigaTomter;

            else {
                Debug.Log("Error, couldn't find AttrType from Attribute");
                return AttrTypes.Arbeten;
            }
        }

        public static Attribute GetAttribute(AttrTypes attrName) {
            switch (attrName){
                case AttrTypes.Arbeten:
                    return allAttributes["Arbeten"];
                case AttrTypes.Bostäder:
                    return allAttributes["Bostäder"];
                case AttrTypes.Underhåll:
                    return allAttributes["Underhåll"];
                case AttrTypes.Tomter:
                    return allAttributes["Tomter"];
                case AttrTypes.Attraktiv:
                    return allAttributes["Attraktiv"];
                case AttrTypes.Turism:
                    return allAttributes["Turism"];
                case AttrTypes.TomterIAnspråk:
                    return allAttributes["TomterIAnspråk"];
                case AttrTypes.LedigaTomter:
                    return allAttributes["LedigaTomter"];
            }
            // Only reached for a value outside the eight declared members, e.g. an integer cast to
            // AttrTypes.
            return null;
        }

        //card will have reference to its base class
        public ZENDARIX.Logic.Card_BaseClass relevantBaseClass;

        //particular colors
        public Sprite icon;
        public Color32 backColor;
        public Color32 iconColor;

    }
}
