using System.Collections;
using UnityEngine;

/// <summary>
/// One slot of Simon's sequence: shows the ready material of its colour, the selected one once fulfilled,
/// and nothing while unused.
/// </summary>
public class Quest : MonoBehaviour
{
    private int mColor;

    public void Show(int iColor)
    {
        mColor = iColor;
        GetComponent<Renderer>().enabled = true;
        GetComponent<Renderer>().material = Cache.self.materials.ready[iColor];
    }   // Show //

    public void Hide()
    {
        GetComponent<Renderer>().material = Cache.self.materials.selected[mColor];
    }   // Hide //

    public void Mask()
    {
        GetComponent<Renderer>().enabled = false;
    }   // Mask //

    public void Shake(int iIndex)
    {
        StartCoroutine(CoShake(iIndex));
    }   // Shake //

    private IEnumerator CoShake(int iIndex)
    {
        // Slots start one after another, 0.1 s apart, and jiggle for 0.3 s.
        yield return new WaitForSeconds(iIndex * 0.1f);
        var lPos = transform.localPosition;

        for (float lTime = 0; lTime < 0.3f; lTime += Time.deltaTime)
        {
            transform.localPosition = lPos + Vector3.up * 0.1f * Mathf.Sin(lTime * 20f * Mathf.PI);
            yield return null;
        }   // for //

        transform.localPosition = lPos;
    }   // CoShake //
}   // Quest //
