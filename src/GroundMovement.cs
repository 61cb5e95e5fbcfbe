using UnityEngine;

public class GroundMovement : MonoBehaviour
{
    // Flyttar marken som scriptet sitter på med push (x och y)
    public void setNewAction(Vector2 push, ActionDir dir){
        transform.position = new Vector2(transform.position.x + push.x, transform.position.y + push.y);
        Debug.Log(gameObject.name + " moved " + dir + " to " + transform.position);
    }
}
