/*
 * Highlights a tool button while it is pressed. OnClickDown shows this sprite and the hale,
 * shrinks the parent to 95% and turns the collider off for a moment. Any mouse-button release
 * undoes this through OnClickUp and tells the object tagged Tools_Bar to stop rendering. The
 * sprites for the parent and the highlight are chosen from the digit in the level name.
 */
using UnityEngine;

public class Game_SelectedTool : MonoBehaviour
{
    public Sprite level1_sprite;
    public Sprite level1_sprite_green;
    public Sprite level2_sprite;
    public Sprite level2_sprite_green;
    public Sprite level3_sprite;
    public Sprite level3_sprite_green;
    public Transform hale;
    string baseName;
    // Use this for initialization
    void Start()
    {
        if (level1_sprite)
        {
            if (Application.loadedLevelName.Contains("1"))
            {
                transform.parent.GetComponent<SpriteRenderer>().sprite = level1_sprite;
                transform.GetComponent<SpriteRenderer>().sprite = level1_sprite_green;
            }
            else if (Application.loadedLevelName.Contains("2"))
            {
                transform.parent.GetComponent<SpriteRenderer>().sprite = level2_sprite;
                transform.GetComponent<SpriteRenderer>().sprite = level2_sprite_green;
            }
            // This is a separate if, so a level name containing "3" as well as "1" or "2" ends up
            // with the level 3 sprites.
            if (Application.loadedLevelName.Contains("3"))
            {
                transform.parent.GetComponent<SpriteRenderer>().sprite = level3_sprite;
                transform.GetComponent<SpriteRenderer>().sprite = level3_sprite_green;
            }
        }
        baseName = transform.name;
        OnClickUp();
    }
    void OnClickDown()
    {
        renderer.enabled = true;
        // A released button's name carries a trailing "1"; pressing it restores the base name.
        transform.name = baseName;
        transform.parent.localScale = Vector3.one * 0.95f;
        hale.renderer.enabled = true;

        DisableCollider();
        
	
    }
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            OnClickUp();
            // The message also reaches the other components on this object.
            SendMessage("OnClickUp", SendMessageOptions.DontRequireReceiver);
        }
    }
    void OnClickUp()
    {
        renderer.enabled = false;
        transform.name = baseName + "1";
        transform.parent.localScale = Vector3.one;
        hale.renderer.enabled = false;

        GameObject.FindWithTag("Tools_Bar").transform.SendMessage("Render", false);
        
    }
    void DisableCollider()
    {
        collider2D.enabled = false;
        Invoke("EnableCollider", 0.02f);
    }
    void EnableCollider()
    {
        collider2D.enabled = true;
    }
}
