/*
 * Plays a flip-book animation by stepping the main texture across a grid of tiles, then removes
 * its parent object. OnEnable resets the timer and randomizes size, mirroring and spin, while
 * Update advances one tile per frame interval and destroys the parent after the last tile.
 */
using UnityEngine;

[System.Serializable]
public class tex_ani : MonoBehaviour
{
	public	 GameObject parent_org;
	public	 int uvAnimationTileX;
	public	 int uvAnimationTileY;
	public	 int framesPerSecond;
	public	 int index;
	public		 float bomb_time = 0;
	public	 float size;
	public	 bool air;
	
	public virtual   void OnEnable () 
	{
		bomb_time = 0;
		index = 0;

		Vector3 scale = parent_org.transform.localScale;
		// Growth adds to the current scale, so each re-enable enlarges the parent further.
		scale.x = scale.y = scale.z = parent_org.transform.localScale.x + UnityEngine.Random.Range(size, size * 1.5f);
		parent_org.transform.localScale = scale;

		Vector3 angles = transform.localEulerAngles;
		if (UnityEngine.Random.value > 0.5f)
		{
			angles.y = 180;
		}
		else
		{
			angles.y = 0;
		}
		transform.localEulerAngles = angles;

		if (!air)
		{
			Vector3 position = parent_org.transform.position;
			position.y = 0;
			parent_org.transform.position = position;
		}
		else
		{
			angles = transform.localEulerAngles;
			angles.z = UnityEngine.Random.Range(0, 360);
			transform.localEulerAngles = angles;
		}

		// Faces the main camera and keeps the random spin about the line of sight.
		transform.rotation = Quaternion.LookRotation(-UnityEngine.Camera.main.transform.forward) * Quaternion.Euler(0, 0, angles.z);
	}
	
	public virtual   void Update () 
	{
		bomb_time += Time.deltaTime;
		index = (int)(bomb_time * framesPerSecond);
		var size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		var u = index % uvAnimationTileX;
		var v = index / uvAnimationTileX;

		// Rows count down from the top: in a 4 by 4 grid, index 5 gives u 1, v 1 and offset (0.25,
		// 0.5).
		var offset = new Vector2(u * size.x, (1.0f - size.y) - v * size.y);

		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", size);

		// A 4 by 4 grid ends once index reaches 16.
		if (index >= uvAnimationTileX * uvAnimationTileY)
		{
			Destroy(gameObject.renderer.material);
			Destroy(gameObject.transform.parent.gameObject);
		}
	}
	public virtual   void LateUpdate () 
	{
	}
}
