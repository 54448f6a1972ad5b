/*
 * The camera follows the player from an offset in its own axes and switches post-processing
 * between a normal and a scare profile, scaling the scare effects by the player's ScareLevel.
 * SetPlayer is the entry point once a player exists. It loads the HUD scene once, then either
 * starts the intro cutscene or snaps the camera to the player. While no player is set, FixedUpdate
 * and Update each look one up with FindObjectOfType.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour {
    public float SmoothTime = 0.01f;

    public short RotationX = 30;
    public short RotationY = 30;

    public Vector3 OffsetLook = new Vector3(0, 4, -10);

    [Header("PostProcessing")]
    public Vector2 DepthRange;
    public Vector2 ChromaticRange;
    public Vector2 VignetteRange;
    public PostProcessingProfile MainProfile;
    public PostProcessingProfile ScareProfile;

    private PostProcessingBehaviour postprocessing;
    private PlayerController player;

    private float depthStep;
    private float chromaticStep;
    private float vignetteStep;

    private bool chasePlayer = true;

    private DepthOfFieldModel.Settings depthSettings;
    private ChromaticAberrationModel.Settings chromaticSettings;
    private VignetteModel.Settings vignetteSetting;

    // Use this for initialization
    void Start () {
        postprocessing = GetComponent<PostProcessingBehaviour>();
        transform.rotation = Quaternion.Euler(RotationX, RotationY, 0);

        // Each step is the width of its range, so x + level * step maps level 0 to x and level 1
        // to y; e.g. DepthRange (2, 10) gives a step of 8.
        depthStep = DepthRange.y - DepthRange.x;
        chromaticStep = ChromaticRange.y - ChromaticRange.x;
        vignetteStep = VignetteRange.y - VignetteRange.x;
    }

    public void SetPlayer(PlayerController Player) {
        player = Player;

        //Get file that save all game data
        GameStatus GameState = FindObjectOfType(typeof(GameStatus)) as GameStatus;

        // The flag is cleared before the additive load, so later SetPlayer calls do not add a
        // second HUD scene.
        if (GameState.LoadHUD) {
            GameState.LoadHUD = false;
            SceneManager.LoadSceneAsync("HUD", LoadSceneMode.Additive);
        }

        // The intro branch skips MoveToPosition, so the camera is not snapped and only
        // FixedUpdate's lerp moves it.
        if(GameState.EntranceID == -1 && GameState.File.LampID == 0) {//INTRO
            CutsceneController Cutscene = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;
            Cutscene.Intro = true;
            Cutscene.Run = true;
            (FindObjectOfType(typeof(StairsController)) as StairsController).StartAction();
        } else {
            MoveToPosition(player.gameObject.transform.position);
        }
    }

    public void MoveToPosition(Vector3 Position) {
        // OffsetLook is rotated by the camera's current orientation, so (0, 4, -10) places the
        // camera 10 units back along its own view axis and 4 up along its own up axis.
        transform.position = Position + transform.TransformDirection(OffsetLook);
    }

    public void SetGeneralLight(bool On) {
        if (On) {
            RenderSettings.ambientLight = Color.white;
        } else {
            RenderSettings.ambientLight = Color.black;
        }
    }

    void FixedUpdate() {
        if (player != null) {
            if (chasePlayer) {
                Vector3 PlayerPosition = player.transform.position + transform.TransformDirection(OffsetLook);
                // Each physics step closes a SmoothTime fraction of the remaining gap; at 0.01, a
                // 10-unit gap shrinks to 9.9.
                transform.position = Vector3.Lerp(transform.position, PlayerPosition, SmoothTime);
            }
        } else {
            player = FindObjectOfType(typeof(PlayerController)) as PlayerController;
        }
    }

    void Update () {
		if(player != null) {
            if (player.Scared) {
                // The profile is assigned only when it differs, while the scare settings below are
                // rewritten every frame so they track ScareLevel.
                if(postprocessing.profile != ScareProfile) {
                    postprocessing.profile = ScareProfile;
                }

                //Depth Of Field
                #region
                depthSettings.focusDistance = (1 - player.ScareLevel) * depthStep + DepthRange.x;
                depthSettings.useCameraFov = true;
                depthSettings.aperture = 0.1f;
                ScareProfile.depthOfField.settings = depthSettings;
                #endregion

                //Chromatic Aberration
                #region
                chromaticSettings.intensity = player.ScareLevel * chromaticStep + ChromaticRange.x;
                ScareProfile.chromaticAberration.settings = chromaticSettings;
                #endregion

                //Vignette
                #region
                vignetteSetting.intensity = player.ScareLevel * vignetteStep + VignetteRange.x;
                vignetteSetting.center = new Vector2(0.5f, 0.5f);
                vignetteSetting.color = Color.red;
                vignetteSetting.smoothness = 1;
                vignetteSetting.roundness = 1;
                vignetteSetting.rounded = true;
                ScareProfile.vignette.settings = vignetteSetting;
                #endregion
            } else {
                if(postprocessing.profile != MainProfile) {
                    postprocessing.profile = MainProfile;
                }
            }
        } else {
            player = FindObjectOfType(typeof(PlayerController)) as PlayerController;
        }
    }
}
