using UnityEngine;

[System.Serializable]
public class Aim : MonoBehaviour
{
    //Transform The Transform Of The Actual GameObject;
    private Transform myTransform;
    //Transfrom For Your Target Object;
    public Transform target;
    //Target Aim Image Object;
    public GameObject circle;

    public virtual void Awake()
    {
        myTransform = transform;
    }

    public virtual void SetTarget(Transform _target)
    {
        target = _target;
        circle.SetActive(true);

        // Starts the reticle at twice its size, with y copied from x, so the tween below shrinks
        // it to 1 in half a second; Vector3 is a struct, so each edit is assigned back.
        int size = 2;
        Vector3 a = circle.transform.localScale;
        a.x = size;
        circle.transform.localScale = a;
        float b = circle.transform.localScale.x;
        Vector3 c = circle.transform.localScale;
        c.y = b;
        circle.transform.localScale = c;
        iTween.ScaleTo(circle, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.5f));

        //Lock on sound, based on a target being assigned
        AudioManager am = AudioManager.Instance();
        am.PlaySFX(am.lockonClip);
    }

    public virtual void Update()
    {
        // Hides the reticle when the target is gone or its collider is disabled.
        if ((target != null) && (target.collider.enabled)) {
            // The -20 z offset keeps the reticle in front of the target.
            myTransform.position = target.position + new Vector3(0, 0, -20);
        } else
            circle.SetActive(false);
    }
}
