/*
 * Maps a 640 by 1136 design layout onto the GUI camera, keeping its aspect ratio by centring it
 * within the area visible at depth SCREEN_Z. setupGUI must run before the other helpers, since
 * setPlane, getPlanePos and getScreenPos all read cam and camFrame. setPlane makes textured quads
 * placed in design pixels, and isTappedGUI compares a tap with a quad's design-pixel position.
 */
using UnityEngine;

// -----------------------------------------------------------------------------
//!< GUIスクリプト
//!< GUI script
// -----------------------------------------------------------------------------
public class GUIScript : MonoBehaviour
{
    /// <summary>
    /// World distance from the camera at which GUI quads sit; getPlanePos subtracts pos.z from it.
    /// </summary>
    protected const float SCREEN_Z = 50f;

    protected Camera cam;
    protected Rect camFrame;
    protected Rect camFullFrame;

    /// <summary>
    /// Static, so once true it makes setupGUI return early for every instance.
    /// </summary>
    private static bool isSetupComplete = false;

    protected void setupGUI()
    {
        if (isSetupComplete)
        {
            return;
        }
        cam = GameObject.Find("GUI Camera").camera;
        cam.transform.position = new Vector3(0f, 0f, 0f);
        cam.transform.rotation = new Quaternion();

        Vector3 lbCam = cam.ScreenToWorldPoint(new Vector3(0f, 0f, SCREEN_Z));
        Vector3 rtCam = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, SCREEN_Z));
        camFullFrame = new Rect(lbCam.x, lbCam.y, rtCam.x - lbCam.x, rtCam.y - lbCam.y);

        // The smaller ratio makes the design frame fit inside and be centred; e.g. a 10 by 20 unit
        // view gives r = 10/640, a 10 by 17.75 frame and 1.125 units of margin above and below.
        float rateX = camFullFrame.width / 640f;
        float rateY = camFullFrame.height / 1136f;
        float r = rateX < rateY ? rateX : rateY;
        camFrame = new Rect(0f, 0f, 640f * r, 1136f * r);
        camFrame.x = (camFullFrame.width - camFrame.width) / 2 + camFullFrame.x;
        camFrame.y = (camFullFrame.height - camFrame.height) / 2 + camFullFrame.y;
    }

    protected GameObject setPlane(Vector3 pos, Rect textureRect, Texture2D texture, bool transparent)
    {
        return setPlane(pos, 0.0f, textureRect, texture, transparent);
    }

    protected GameObject setPlane(Vector3 pos, float angle, Rect textureRect, Texture2D texture, bool transparent)
    {
        GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
        gameObject.layer = 5;
        gameObject.transform.position = getPlanePos(pos);
        gameObject.transform.parent = cam.transform;
        Vector3 scale = gameObject.transform.localScale;
        // Width and height of textureRect count as design pixels and are converted to world units.
        scale.x = textureRect.width / 640f * camFrame.width;
        scale.y = textureRect.height / 1136f * camFrame.height;
        gameObject.transform.localScale = scale;
        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));

        gameObject.renderer.material.SetTexture("_MainTex", texture);
        gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if (transparent)
        {
            gameObject.renderer.material.shader = Shader.Find("Transparent/Diffuse");
        }

        Vector2 textureScale = new Vector2(textureRect.width / texture.width, textureRect.height / texture.height);
        // textureRect.y counts from the top of the texture while UV v counts from the bottom; e.g.
        // a 128-pixel rect at y 0 on a 512-pixel texture gives scale 0.25 and offset 0.75.
        gameObject.renderer.material.mainTextureOffset = new Vector2(textureRect.x / texture.width, 1 - textureRect.y / texture.height - textureScale.y);
        gameObject.renderer.material.mainTextureScale = textureScale;

        return gameObject;
    }

    protected Vector3 getPlanePos(Vector3 pos)
    {
        // Reduces to pos.x / 640 * camFrame.width + camFrame.x, and likewise for y, so x 320 lands
        // at the frame's centre; a larger pos.z brings the quad closer to the camera.
        Vector3 scrPos = new Vector3(((pos.x - 640f / 2f) / 640f + 0.5f) * camFrame.width + camFrame.x, ((pos.y - 1136f / 2f) / 1136f + 0.5f) * camFrame.height + camFrame.y, SCREEN_Z - pos.z);
        return scrPos;
    }

    protected Vector2 getScreenPos(Vector3 pos)
    {
        // Inverse of getPlanePos for x and y.
        Vector2 scrPos = new Vector2(((pos.x - camFrame.x) / camFrame.width - 0.5f) * 640f + 640f / 2f, ((pos.y - camFrame.y) / camFrame.height - 0.5f) * 1136f + 1136f / 2f);	//!< [0-640][0-1136]
        return scrPos;
    }

    protected bool isTappedGUI(GameObject target, Vector2 mousePos, float distance)
    {
        // viewport↓
        Vector2 viewPos = getScreenPos(target.transform.position);

        // mouse↓
        Vector2 offs = new Vector2(
            viewPos.x - mousePos.x / Screen.width * 640f,
            viewPos.y - mousePos.y / Screen.height * 1136f
        );
        // A tap counts within distance design pixels of the quad's centre, a circle whatever the
        // quad's size.
        float d = Vector2.Distance(offs, Vector2.zero);

        return d < distance;
    }
    protected void buttonTapAction(GameObject target)
    {
        Vector3 scale = target.transform.localScale;
        // Original scale is kept first so the elastic tween brings the button back to it from 80%.
        target.transform.localScale *= 0.8f;

        iTween.ScaleTo(target, iTween.Hash("scale", scale, "time", 0.6f, "easetype", iTween.EaseType.easeOutElastic));
    }



	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
    
};
