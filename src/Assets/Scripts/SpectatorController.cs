/*
 * Moves the spectator camera: in bird view the stored target follows the cursor; otherwise holding
 * the right mouse button pans the target, and the camera follows it.
 */
using UnityEngine;

public class SpectatorController : PlayableController {
    public float scrollSpeed = 3.0f;
    public float edgeSize = 40;

    private Vector3 cameraTarget = Vector3.zero;
    private Vector2 lastClicked = Vector2.zero;

    override protected void Update() {
        base.Update();
        
        // Update camera position.
        if (gameManager.mainCamera.isBirdViewMode) {
            cameraTarget = this.cursorPos;
        } else {
            if (Input.GetMouseButtonDown(1)) {
                lastClicked = Input.mousePosition;
            }
            if (Input.GetMouseButton(1)) {
                var mousePos = Input.mousePosition;
                // Pan speed grows with drag distance from the press point and is clamped to the
                // field; 120 px right pans x by 10 units per second.
                cameraTarget.x = Mathf.Clamp(cameraTarget.x + (mousePos.x - lastClicked.x) / 12 * Time.deltaTime, -gameManager.fieldSize.x, gameManager.fieldSize.x);
                cameraTarget.z = Mathf.Clamp(cameraTarget.z + (mousePos.y - lastClicked.y) / 9 * Time.deltaTime, -gameManager.fieldSize.y, gameManager.fieldSize.y);
            }
            gameManager.mainCamera.SetTarget(cameraTarget + GameManager.CAMERA_TARGET_OFFSET);
        }
    }
}
