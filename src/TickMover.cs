/*
 * Spins its object backwards about Z once per network tick and shows that tick's frame number on a
 * nearby TextMesh. It uses the post-simulate callback, registered in Awake and unregistered in
 * OnDestroy.
 */
using UnityEngine;
using Photon.Pun.Simple;

public class TickMover : MonoBehaviour, IOnPostSimulate
{
    private Vector3 rotationPerTick;
    private TextMesh tickText;

    private void Awake()
    {
        NetMasterCallbacks.RegisterCallbackInterfaces(this, true);

        // One full turn per second of ticks, e.g. fixedDeltaTime 0.02 and sendEveryXTick 3 give
        // 21.6 degrees per net tick.
        rotationPerTick = new Vector3(0, 0, 360 * (Time.fixedDeltaTime * TickEngineSettings.sendEveryXTick));
        tickText = GetComponentInChildren<TextMesh>();
        if (!tickText) tickText = GetComponentInParent<TextMesh>();
        if (tickText) tickText.text = "";
    }

    private void OnDestroy()
    {
        NetMasterCallbacks.RegisterCallbackInterfaces(this, false, true);
    }

    public void OnPostSimulate(int frameId, int subFrameId, bool isNetTick)
    {
        if (!isNetTick) return;
        transform.eulerAngles -= rotationPerTick;
        if (tickText) tickText.text = frameId.ToString();
    }
}
