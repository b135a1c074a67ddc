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
        // it to 1 in half a second; Vector3 is a struct, so the edit is assigned back.
        Vector3 scale = circle.transform.localScale;
        scale.x = 2;
        scale.y = scale.x;
        circle.transform.localScale = scale;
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
