/*
 * Fits the attached camera to an m_fX:m_fY aspect once, at start, by shrinking its viewport to a
 * centered area. It then places two copies of m_objBackScissor over the bars left on either side,
 * or above and below.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MyCameraSeting : MonoBehaviour
{
    public float m_fX = 16.0f;
    public float m_fY = 9.0f;


    public GameObject m_objBackScissor;

    void Start()
    {
        UpdateResolution();
    }

    void UpdateResolution()
    {
        Camera _cam = GetComponent<Camera>();

        if (_cam == null) return;

        // Screen pixels per aspect unit on each axis; the larger value shows which axis has room
        // to spare, and equal values leave the camera untouched.
        float _fWindowRatio = Screen.width / m_fX;
        float _fTargetRatio = Screen.height / m_fY;

        if (_fWindowRatio > _fTargetRatio)
        {
            // Fraction of screen width given to each side bar. At 2400x1080 with 16:9, the values
            // 150 and 120 give (30 × 0.5) / 150 = 0.1, so the camera spans x 0.1 to 0.9 and the
            // bars are 0.1 wide, at 0 and at 0.9.
            float _fPlusX = (_fWindowRatio - _fTargetRatio) * 0.5f;
            _fPlusX /= _fWindowRatio;

            _cam.rect = new Rect(
                (Screen.width * _fPlusX / Screen.width) + (_cam.rect.x * (1.0f - (2.0f * _fPlusX))), _cam.rect.y,
                _cam.rect.width * (1.0f - (2.0f * _fPlusX)), _cam.rect.height);

            // The instantiated prefab must carry a Camera, or GetComponent returns null and
            // setting rect throws.
            Camera LeftCam = Instantiate(m_objBackScissor).GetComponent<Camera>();
            Camera RightCam = Instantiate(m_objBackScissor).GetComponent<Camera>();
            LeftCam.rect = new Rect(0, 0, Screen.width * _fPlusX / Screen.width, 1.0f);
            RightCam.rect = new Rect((Screen.width - Screen.width * _fPlusX) / Screen.width, 0, Screen.width * _fPlusX / Screen.width, 1.0f);

        }
        else if (_fWindowRatio < _fTargetRatio)
        {
            // Mirror of the width case: the fraction of screen height trimmed from both the bottom
            // and the top.
            float _fPlusY = (_fTargetRatio - _fWindowRatio) * 0.5f;
            _fPlusY /= _fTargetRatio;

            _cam.rect = new Rect(
                    _cam.rect.x, (Screen.height * _fPlusY / Screen.height) + (_cam.rect.y * (1.0f - (2.0f * _fPlusY))),
                    _cam.rect.width, _cam.rect.height * (1.0f - (2.0f * _fPlusY)));

            Camera UpCam = Instantiate(m_objBackScissor).GetComponent<Camera>();
            Camera DownCam = Instantiate(m_objBackScissor).GetComponent<Camera>();
            UpCam.rect = new Rect(0, 0, 1.0f, Screen.height * _fPlusY / Screen.height);
            DownCam.rect = new Rect(0, (Screen.height - Screen.height * _fPlusY) / Screen.height, 1.0f, Screen.height * _fPlusY / Screen.height);
        }
    }
}
