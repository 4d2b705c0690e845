/*
 * Moves the attached CharacterController one unit right, left, forward or back each time D, A, W
 * or S goes down, with Update turning keys into the direction names that Movement switches on.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private CharacterController cController;

    private void Start()
    {
        // Replaces any serialized reference with the CharacterController on this same object.
        cController = GetComponent<CharacterController>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.D)) {
            Movement("Right");
        }
        if (Input.GetKeyDown(KeyCode.A)) {
            Movement("Left");
        }
        if (Input.GetKeyDown(KeyCode.W)) {
            Movement("Forward");
        }
        if (Input.GetKeyDown(KeyCode.S)) {
            Movement("Back");
        }
    }

    public void Movement(string dir) {
        switch (dir) {
            case "Right": {
                    // Each call moves a whole unit at once, since the vector is not scaled by
                    // Time.deltaTime.
                    cController.Move(Vector3.right);
                    break;
                }
            case "Left": {
                    cController.Move(Vector3.left);
                    break;
                }
            case "Forward": {
                    cController.Move(Vector3.forward);
                    break;
                }
            case "Back": {
                    cController.Move(Vector3.back);
                    break;
                }
            // Any other name, such as "right" in lowercase, moves nothing.
            default:
                break;
        }

    }
}
