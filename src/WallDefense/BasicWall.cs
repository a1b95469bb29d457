using UnityEngine;

[RequireComponent(typeof (Animator))]
public class BasicWall : MonoBehaviour
{
    private Animator WallAnimator;
    public int hp;
    // Start is called before the first frame update
    void Start()
    {
        WallAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
 
        // Removal waits for the next Update after hp drops below 1 in HitWall.
        if (hp < 1)
        {
            Destroy(gameObject);
        }

    }

    public void HitWall()
    {
        hp--;
        WallAnimator.SetInteger("hp", hp);
    }

    public void RepairWall()
    {
        // Repairs stop at 7; the animator receives hp after every change.
        hp = hp < 7 ? hp + 1 : hp;
        WallAnimator.SetInteger("hp", hp);
    }

}
