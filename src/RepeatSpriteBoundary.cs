/*
 * Fills the background with copies of the sprite on this object. Awake measures the world-space
 * height of a point 150 pixels above the screen top at camera depth 10. It scales the object by
 * that height / 1.2 + 0.5 and moves it to the top-left. A grid of unscaled copies is laid right
 * and down from that corner to cover the scaled area, and then the original renderer is hidden.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary: MonoBehaviour {

    private SpriteRenderer sprite;
    void Awake()
    {
		Vector3 topCornerPosition = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height + 150, 10));
		float distance = topCornerPosition.y;
		float ratio = distance / 1.2f + 0.5f;
		transform.localScale = new Vector3(ratio, ratio, 1);

		transform.position = new Vector3 (-distance, distance, 0);
		sprite = GetComponent<SpriteRenderer>();
		// bounds divided by scale is the unscaled sprite size, which is used as the tile step.
		Vector2 scaledSize = new Vector2(sprite.bounds.size.x / transform.localScale.x, sprite.bounds.size.y / transform.localScale.y);        
        
        GameObject emptyGO = new GameObject();
        SpriteRenderer sp = emptyGO.AddComponent<SpriteRenderer>();
        emptyGO.transform.position = transform.position;
        sp.sprite = sprite.sprite;
		sp.sortingLayerName = "bg";

        // bounds over the unscaled size equals the scale ratio, so the grid is ratio × ratio
        // tiles; a height of 4.2 gives a ratio of 4.0, so there are 4 × 4 tiles.
        int spic = (int)Mathf.Round(sprite.bounds.size.y / scaledSize.y);    
		int spiw = (int)Mathf.Round(sprite.bounds.size.x/ scaledSize.x);
        
        for(int i = 0; i < spic; i ++)
        {
			for(int j = 0; j < spiw; j ++)
			{
	            GameObject go = Instantiate(emptyGO) as GameObject;
	            go.transform.position = transform.position + new Vector3(scaledSize.x * j, -scaledSize.y * i, 0);
	            // Setting the parent keeps each tile's world scale of 1, so unscaled tiles spaced
	            // by the unscaled size meet edge to edge.
	            go.transform.parent = transform;
			}
		}

        // The template is hidden so only the copies show.
        emptyGO.SetActive(false);
        
        sprite.enabled = false;
    }
}
