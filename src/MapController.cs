/*
 * Plays the flight between levels on the map: the plane follows the waypoint path from the
 * previous level to DataManager.nextLevel, and a coroutine drops dotted-line segments behind it.
 * Once the plane lands, the scene for that level loads. Awake must run first, since it finds the
 * objects, resolves pathData and starts the flight that StartDotting then polls. Pins below the
 * next level hide their "_inactive" sprite, the rest hide their plain one, and the target pin is
 * swapped on arrival.
 */
using UnityEngine;
using System.Collections;
using Alrelix;
using UnityEngine.SceneManagement;

public class MapController : MonoBehaviour 
{

    GameObject dotLinePrefab;
    GameObject plane;
    GameObject planeLanding;
    GameObject planeFly;
    PathData pathData;
    void Awake()
    {
        dotLinePrefab = GameObject.Find("Line");
        plane = GameObject.Find("Plane");
        planeLanding = plane.transform.FindChild("Landing").gameObject; 
        planeFly = plane.transform.FindChild("Fly").gameObject;
        planeLanding.SetActive(false);

        //set start point 
        if (DataManager.nextLevel == 1)
            DataManager.nextLevel++;

        // For example nextLevel 3 gives "path_2_3"; a value of 1 was raised to 2 above, so the
        // lowest name is "path_1_2".
        string PATH = "path_" + (DataManager.nextLevel - 1) + "_" + DataManager.nextLevel;
        pathData = WaypointManager.instance.GetPathData(PATH);
        plane.transform.position = pathData.startPoint;
        // Starts the motion that StartDotting waits on until the plane reaches the path's end
        // point.
        plane.transform.FollowPath(PATH, 4, FollowType.Once, FollowDirection.Forward).Flip(true);

        //set destination on the map
        GameObject pins = GameObject.Find("Pins");
        for(int i=1;i<DataManager.nextLevel;i++)
            pins.transform.FindChild(i+"_inactive").GetComponent<SpriteRenderer>().enabled=false;
        // Runs up to 10, the last level the scene switch below handles.
        for (int i = DataManager.nextLevel; i <= 10; i++)
            pins.transform.FindChild(i.ToString()).GetComponent<SpriteRenderer>().enabled = false;

        //dotting begin
        StartCoroutine(StartDotting());
    }
    IEnumerator StartDotting()
    {
        Vector3 startPos = plane.transform.position;
        // A squared distance of 0.1 means the loop stops within about 0.32 units of the end point.
        while ((plane.transform.position-pathData.endPoint).sqrMagnitude>0.1f)
        {
            yield return new WaitForSeconds(0.05f);

            Vector3 endPos = plane.transform.position;
            // Each dot sits at the plane's current position, rotated so its right axis points
            // along the last 0.05 seconds of movement.
            Instantiate(dotLinePrefab, plane.transform.position, Quaternion.FromToRotation(Vector3.right, endPos - startPos));
            startPos = endPos;
        }
        planeFly.SetActive(false);
        planeLanding.SetActive(true);
        // Lowers the plane half a unit over one second, during the one-second wait below.
        LeanTween.moveY(plane, plane.transform.position.y-0.5f, 1.0f);

        //swap out last destination pin
        GameObject pins = GameObject.Find("Pins");
        pins.transform.FindChild(DataManager.nextLevel + "_inactive").GetComponent<SpriteRenderer>().enabled = false;
        pins.transform.FindChild(DataManager.nextLevel.ToString()).GetComponent<SpriteRenderer>().enabled = true;

        yield return new WaitForSeconds(1);
        //start next game which is connected with next route
        switch (DataManager.nextLevel)
        {
            // Any nextLevel outside 2 to 10 loads no scene.
            case 2:
                SceneManager.LoadScene("game usa");
                break;
            case 3:
                SceneManager.LoadScene("game australia");
                break;
            case 4:
                SceneManager.LoadScene("game canada");
                break;
            case 5:
                SceneManager.LoadScene("game turkey");
                break;
            case 6:
                SceneManager.LoadScene("game thailand");
                break;
            case 7:
                SceneManager.LoadScene("game dubai");
                break;
            case 8:
                SceneManager.LoadScene("game switzerland");
                break;
            case 9:
                SceneManager.LoadScene("game south africa");
                break;
            case 10:
                SceneManager.LoadScene("game uk");
                break;
        }

    }

}
