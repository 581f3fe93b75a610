/*
 * Runs the game loop. At start it points the camera at the home planet, draws the play boundary
 * with the LineRenderer and spawns the player ship. Each frame it fades the start screen along a
 * curve and spends a life whenever the ship is destroyed. It respawns the ship after about a
 * second. It shows the end screen once the planet is gone or lives reach zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(LineRenderer))]
public class GameManager : MonoBehaviour
{
    public float playRadius;
    public Planet homePlanet;
    public PlayerController playerShip;
    public Vector3 spawnPoint;
    public int lives = 3;
    public Canvas endScreenUI;
    public Canvas startScreenUI;
    public AnimationCurve startScreenAlpha;
    public float alphaTimer = 0;

    private CameraController cam;
    private LineRenderer line;
    private GameObject spawnShip;
    private float spawnTimer;

    private bool shipDistroyed = false;
    private bool gameEnd = false;

    private void OnEnable()
    {
        // The end screen is hidden before Start runs.
        endScreenUI.gameObject.SetActive(false);
    }

    void Start()
    {
        line = GetComponent<LineRenderer>();
        cam = Camera.main.GetComponent<CameraController>();
        // SpawnShip later sets the ship as the secondary target, so the camera sits mostly over
        // the ship.
        cam.mainTarget = homePlanet.transform;
        CreatePointsOnLine(playRadius, 50);
        SpawnShip();
    }

    void Update()
    {
        if (startScreenUI.isActiveAndEnabled)
        {
            alphaTimer += Time.deltaTime;
            var group = startScreenUI.GetComponent<CanvasGroup>();
            float alpha = startScreenAlpha.Evaluate(alphaTimer);
            group.alpha = alpha;
            // The canvas is hidden only when the curve value drops below zero, so the curve must
            // end negative for the start screen to disappear.
            if (alpha < 0)
            {
                group.gameObject.SetActive(false);
            }
        }

        if (!gameEnd && homePlanet == null)
        {
            gameEnd = true;
        }
        // A destroyed ship compares equal to null through Unity's == overload; shipDistroyed makes
        // each lost ship cost exactly one life.
        if (!gameEnd && spawnShip == null && !shipDistroyed)
        {
            shipDistroyed = true;
            lives--;
            if (lives <= 0)
            {
                //game end
                gameEnd = true;
            }
        }
        if (gameEnd)
        {
            endScreenUI.gameObject.SetActive(true);
        }
        else if (shipDistroyed)
        {
            // The respawn timer runs only while a ship is lost and the game is still going.
            spawnTimer += Time.deltaTime;
        }

        // At 60 fps, the timer passes 1 after 61 frames; SpawnShip clears shipDistroyed so the
        // next loss is counted.
        if (spawnTimer > 1f)
        {
            SpawnShip();
            spawnTimer = 0;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void RunScene()
    {
        // The scene is loaded by name, so it must be included in the build's scene list.
        SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
    }

    void SpawnShip()
    {
        spawnShip = Instantiate(playerShip, spawnPoint, Quaternion.identity).gameObject;
        cam.secondaryTarget = spawnShip.transform;
        shipDistroyed = false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, spawnPoint);
        Gizmos.DrawWireSphere(spawnPoint, 0.15f);
        DrawCircleGizmo(playRadius, transform.position, 50);
    }

    void DrawCircleGizmo(float radius, Vector3 center, int segments = 50)
    {
        float x, z;
        float angle = 20f;
        Vector3 start = new();
        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
            z = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;
            var end = new Vector3(x, 0, z) + center;

            if (i == 0) start = end;
            Gizmos.DrawLine(start, end);
            start = end;
            angle += (360f / segments);
        }
    }

    /// <summary>
    /// Uses the same 20° start as the gizmo. The extra point repeats the first, closing the loop.
    /// Local space centres the circle on this object's transform.
    /// </summary>
    void CreatePointsOnLine(float radius, int segments = 50)
    {
        line.positionCount = segments + 1;
        line.useWorldSpace = false;
        float x, y, z;
        float angle = 20f;
        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
            y = 0;
            z = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;
            line.SetPosition(i, new Vector3(x, y, z));
            angle += (360f / segments);
        }
    }
}
