/*
 * Destroys its GameObject on Awake unless the selected networking-library value includes the PUN2
 * bit.
 */
using UnityEngine;

namespace elnotec.Utilities.Networking
{
    public class AutoDestroyWrongNetLib : MonoBehaviour
    {

        public enum NetLib { UNET, PUN, PUN2, PUNAndPUN2 }


        [SerializeField] public NetLib netLib = NetLib.UNET;

        void Awake()
        {
            // Tests a bit of the enum values UNET 0, PUN 1, PUN2 2 and PUNAndPUN2 3. PUN2 and
            // PUNAndPUN2 keep the object, while UNET, the default, and PUN destroy it.
            if ((netLib & NetLib.PUN2) == 0)
                Destroy(gameObject);
        }

    }
}
