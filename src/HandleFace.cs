/*
 * Makes a skinned mesh blink. Two seconds after start, and every three seconds after that, blend
 * shape 0 goes to full weight for 0.15 seconds and then back to zero. The repeat stops when the
 * object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class HandleFace : MonoBehaviour
{
    SkinnedMeshRenderer smr;
    // Use this for initialization
    void Awake()
    {
        smr = GetComponent<SkinnedMeshRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Blink", 2f, 3f);
    }

    public void Blink()
    {
        StartCoroutine(Blink(0.15f));
    }

    public IEnumerator Blink(params float[] value)
    {
        smr.SetBlendShapeWeight(0, 100f);
        // Reads only the first value, so an empty array would throw here.
        yield return new WaitForSeconds(value[0]);
        smr.SetBlendShapeWeight(0, 0);
    }

    private void OnDestroy()
    {
        CancelInvoke("Blink");
    }
}
