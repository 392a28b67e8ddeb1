/*
 * Static helpers for an orthographic camera's view: a sprite scale that makes the sprite's width
 * match the visible world width, the camera's aspect, and the world-space bounds of the view
 * centred on the camera.
 */
using UnityEngine;

public static class AspectRatioHelper
{
	
	public static Vector3 GetScaleForCameraAndSprite(SpriteRenderer spriteRenderer, Camera currentCamera)
	{
		float spriteSize = spriteRenderer.sprite.bounds.size.x;
		
		double camHeight = currentCamera.orthographicSize * 2;
		// Visible width is height times screen width over screen height; e.g. orthographicSize 5
		// on 1920x1080 gives 10 * 1920 / 1080 ≈ 17.78 world units.
		double camWidth = camHeight / Screen.height * Screen.width;
        

        // Y uses the same width-based factor so the sprite keeps its proportions.
        return new Vector3((float)camWidth / spriteSize, (float)camWidth / spriteSize, 1); //< NOTA: non è ideale come ragionamento, bisogna controllare sulla larghezza "visibile" nelle resolution giuste!
	}
	
	public static float GetScreenAspect(Camera currentCamera)
	{
		return currentCamera.aspect;
	}

    public static Bounds OrthographicBounds(Camera camera)
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        // Depth is zero, so the bounds are a flat rectangle at the camera's position.
        Bounds bounds = new Bounds(camera.transform.position,new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        return bounds;
    }
}
