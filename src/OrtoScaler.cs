/*
 * Keeps an orthographic camera showing a fixed world width. The orthographic size is recomputed
 * from the reference width, the camera's aspect and the pixels per unit in Awake, Start and
 * OnEnable, and ExecuteInEditMode runs these in the editor too. Changing the properties at runtime
 * has no effect until one of those callbacks runs again.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class OrtoScaler : MonoBehaviour
{
    #region Private Members

    private Camera m_CameraReference;

    #endregion

    #region Inspector

    [SerializeField]
    [Tooltip("The resolution reference where the game designed")]
    private Vector2 m_ReferenceResolution = new Vector2(2048, 1152);

    [SerializeField]
    private float m_ReferencePixelsPerUnit = 100f;

    #endregion

    #region Public Members

    public Vector2 referenceResolution {
        get {
            return m_ReferenceResolution;
        }
        set {
            m_ReferenceResolution = value;
        }
    }

    public float referencePixelsPerUnit {
        get {
            return m_ReferencePixelsPerUnit;
        }
        set {
            m_ReferencePixelsPerUnit = value;
        }
    }

    #endregion

    #region Unity Function

    void Awake() {
        m_CameraReference = GetComponent<Camera>();
        Handle();
    }

    void Start() {
        Handle();
    }

    void OnEnable() {
        m_CameraReference = GetComponent<Camera>();
        Handle();
    }

    #endregion

    #region Misc

    private void Handle() {
        // Orthographic size is half the visible height, and dividing the width by the aspect gives
        // that height. Example: 2048 / (16/9) = 1152, divided by 100 is 11.52 units, halved to
        // 5.76.
        m_CameraReference.orthographicSize = (m_ReferenceResolution.x / m_CameraReference.aspect) / m_ReferencePixelsPerUnit * 0.5f;
    }
    #endregion
}
