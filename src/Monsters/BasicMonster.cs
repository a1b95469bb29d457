/*
 * A melee monster that finds the Player-tagged object at start. Once a second, while the game is
 * not over and its animator is in the BasicMonsterAttack state, it casts a two-unit ray along its
 * right axis. A wall or player it hits takes one hit; if the ray hits nothing, the walk flag is
 * set, and BasicMonsterWalk then drives movement. Touching a wall triggers the attack animation,
 * and each Damage call removes one hit point.
 */
using UnityEngine;

public class BasicMonster : MonoBehaviour
{
    public float speed;
    public Transform target;
    public Animator MonsterAnimator;
    public float time = 1f;
    public int hp = 3;
    public float lastTimeAttack;
 
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        // Attack runs at once and then repeats every second, but it only acts while the animator
        // is in the attack state.
        InvokeRepeating("Attack", 0.0f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Damage(Vector2 directionOfHit)
    {
        // Example: with the default hp of 3, the first two hits knock the monster back and the
        // third destroys it.
        hp--;
        if (hp > 0)
        {
            MonsterAnimator.SetTrigger("hurt");

            // Turning kinematic off lets AddForce push the body, because a kinematic body ignores
            // forces.
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().AddForce(directionOfHit);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    private void Attack()
    {
        if (!GameManager.Instance.gameOver)
        {
            if (MonsterAnimator.GetCurrentAnimatorStateInfo(0).IsName("BasicMonsterAttack")){
                RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, 2f);
                Debug.DrawRay(transform.position, transform.right * 2f, Color.red);
                if (hit.collider != null)
                {
                    if (hit.collider.CompareTag("Wall"))
                    {
                        hit.collider.GetComponent<BasicWall>().HitWall();
                        return;
                    }
                    else if (hit.collider.CompareTag("Player"))
                    {
                        if (hit.collider.GetComponent<FixPlayer>())
                        {
                            hit.collider.GetComponent<FixPlayer>().Damage();
                            return;
                        }
                        else if (hit.collider.GetComponent<WreckPlayerControl>())
                        {
                            hit.collider.GetComponent<WreckPlayerControl>().Damage();
                            return;
                        }
                    }
                }
                else
                {
                    MonsterAnimator.SetBool("walk", true);
                }
            }     
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            MonsterAnimator.SetTrigger("attack");
        }
    }

}
