/*
 * Empty base type for card categories, with Område as a subtype.
 */
using UnityEngine;

namespace ZENDARIX.Logic
{
    public class Card_BaseClass
    {
    }

    public class Område : Card_BaseClass
    {

    }
}
