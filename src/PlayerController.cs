/*
 * Each frame, applies WASD force on the XZ plane and pulls the ship back toward the origin when it
 * is past GameManager's playRadius. It turns the ship toward the mouse cursor projected onto the y
 * = 0 plane. Entering any trigger destroys the ship, which GameManager counts as a lost life.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 1;
    public float rotationSpeed = 1;
    public Rigidbody rb;

    private Plane mousePlane;

    private void OnEnable()
    {
        // A plane through the origin; Raycast hits it from either side, so the cursor maps onto y
        // = 0.
        mousePlane = new Plane(Vector3.down, new Vector3(0, 0, 0));
        rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
    }

    void Update()
    {
        Move();
        Rotate();
    }

    void Move()
    {
        Vector3 dir = new();
        if (Input.GetKey(KeyCode.W))
        {
            dir.z = speed;
        }
        // When opposite keys are held, the later check wins: W with S moves backward, and D with A
        // moves left.
        if (Input.GetKey(KeyCode.S))
        {
            dir.z = -speed;
        }

        if (Input.GetKey(KeyCode.D))
        {
            dir.x = speed;
        }
        if (Input.GetKey(KeyCode.A))
        {
            dir.x = -speed;
        }

        // Each component already equals speed, so the force grows with the square of speed: speed
        // 2 gives 4 per axis.
        rb.AddForce(dir * speed);

        GameManager game = FindObjectOfType<GameManager>();
        // Distance is measured from the world origin; outside the radius, a constant force of 80
        // toward it is added on top of input.
        if (transform.position.magnitude > game.playRadius)
        {
            Vector3 opDir = -transform.position.normalized;
            Debug.DrawRay(transform.position, opDir);
            rb.AddForce(opDir * 80, ForceMode.Force);
        }
    }

    void Rotate()
    {
        Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (mousePlane.Raycast(camRay, out float rayDistance))
        {
            Vector3 point = camRay.GetPoint(rayDistance);
            var rot = Quaternion.LookRotation(point - transform.position, Vector3.up);
            // The Slerp factor rotationSpeed × deltaTime eases the turn, covering a fraction of
            // the remaining angle each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotationSpeed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        Destroy(gameObject);
    }
}
