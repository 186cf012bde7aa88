/*
 * Drives the crane claw in a claw-machine game. A per-frame state machine in MyUpdate moves the
 * claw through waiting, skill motion, dropping, rising, returning and resetting, and NGUI press
 * callbacks steer it on the x/z plane. Manager_Game calls MyUpdate from its FixedUpdate and polls
 * isState, and its buttons come in through DownBtn, WindmillBtn and MoveSkillBtn. After the rise,
 * the CheckRay coroutine watches the claw's CraneCol and ends the drop in Reset, showing a result
 * popup if the grip is lost. The two guide lines are re-aligned with the claw at the end of every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlBtn : MonoBehaviour
{
    //Crane 
    private GameObject CraneObj;
    private GameObject _verLine;
    private GameObject _horLine;
    private Animator _craneAnim;
    /// <summary>
    /// Collider on the claw bone. CheckRay uses its isEnter result to decide whether a grip is
    /// still held, and the Reset step waits on its Rigidbody speed.
    /// </summary>
    private CraneCol _craneCol;
    //Windmill
    private bool _isMoveSkill;
    private bool _isHor;
    private bool _isUpMove;
    /// <summary>
    /// _roundValue and _skillCount are shared by the windmill and move skills. _roundValue is an
    /// angle in radians and _skillCount counts full turns. _skillPos is the claw position saved
    /// when a skill starts.
    /// </summary>
    private int _skillCount;
    private float _roundValue;
    private Vector3 _skillPos;

    /// <summary>
    /// States of the drop cycle, which MyUpdate advances in the order Down, Up, Return, Reset,
    /// Wait. Windmill runs from Wait back to Wait, and CheckRay may jump from Up or Return straight
    /// to Reset.
    /// </summary>
    public enum DownState
    {
        Wait,
        Windmill,
        Down,
        Up,
        Return,
        Reset
    }

    private DownState _myState;
    private Vector3 _moveDir = Vector3.zero;
    //Return
    private bool _moveLeft;
    //Time
    private float _curTime;
    /// <summary>
    /// Seconds the claw pauses at the bottom and at the top of a drop. Reset waits this minus 0.5,
    /// so 1.0 s.
    /// </summary>
    private float WaitTime = 1.5f;
    //Press code
    private bool _isPressed;
    private UISprite[] _btns;
    private Color _pressColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    //reSet
    private bool _isReset;
    /// <summary>
    /// Set once the claw has finished its return trip, so CheckRay skips the failure popup for that
    /// drop. DownBtn clears it.
    /// </summary>
    private bool _isEnd;
    private static bool isStop;
    // Use this for initialization
    void Awake()
    {
        // Init runs first because it sets MainSystem.GameUIRoot, which MoveFunc reads later, and
        // it creates the manager that calls MyUpdate.
        Manager_Game.getInstance.Init();

        Utillity.ScreenFade(false);
        CraneObj = GameObject.Find("Crane/Sphere");
        // The claw starts at the top of its travel, at the corner that Return also goes back to.
        CraneObj.transform.position = new Vector3(INI.First_X, INI.Max_Height, INI.First_Z);
        _verLine = CraneObj.transform.parent.transform.Find("Ver").gameObject;
        _horLine = CraneObj.transform.parent.transform.Find("Hor").gameObject;
        _verLine.transform.position = new Vector3(CraneObj.transform.position.x, _verLine.transform.position.y, _verLine.transform.position.z);
        _horLine.transform.position = new Vector3(_horLine.transform.position.x, _horLine.transform.position.y, CraneObj.transform.position.z);

        _craneAnim = CraneObj.transform.parent.GetComponentInChildren<Animator>();
        _craneCol = _craneAnim.transform.Find("Bone001").GetComponent<CraneCol>();

        // Every UISprite under this object is a direction button. MyUpdate whitens them all each
        // frame, so only the one MoveFunc tints stays grey.
        _btns = GetComponentsInChildren<UISprite>();
    }

    public void MyUpdate()
    {
        // Tints are reset first. A held press re-tints its button later in the same call, so
        // releasing clears the highlight on the next frame.
        for (int k = 0; k < _btns.Length; k++)
        {
            _btns[k].color = Color.white;
        }

        Vector3 Dir = Vector3.zero;

        switch (_myState)
        {
            case DownState.Wait:
                if (_isPressed)
                {
                    MoveFunc();
                }
                break;
            case DownState.Windmill:
                {
                    // The claw circles _skillPos at Windmill_Range, lowered by Windmill_Down from
                    // the top. At _roundValue 0 the offset is (-1, 0, 0), so the circle starts
                    // Windmill_Range toward -x. positionLimit flattens any part of the circle that
                    // crosses a wall.
                    _roundValue += Time.deltaTime * INI.Windmill_Speed;

                    Vector3 dir;
                    dir.x = -(Mathf.Cos(_roundValue));
                    dir.z = Mathf.Sin(_roundValue);
                    dir.y = 0.0f;
                    Dir = _skillPos + dir * INI.Windmill_Range;
                    Dir.y = INI.Max_Height - INI.Windmill_Down;

                    CraneObj.transform.position = positionLimit(Dir);

                    // 57.2958 converts radians to degrees, so a turn ends once _roundValue reaches
                    // about 6.2832. After Windmill_Count turns the claw jumps back to _skillPos.
                    if (57.2958f * _roundValue >= 360.0f)
                    {
                        _roundValue = 0.0f;
                        _skillCount++;

                        if (_skillCount >= INI.Windmill_Count)
                        {
                            _skillCount = 0;
                            CraneObj.transform.position = _skillPos;
                            _myState = DownState.Wait;
                        }
                    }
                }
                break;
            case DownState.Down:
                // Translate keeps pushing down every frame, and the block below clamps y back to
                // Min_Height. The claw therefore rests there while _curTime counts up to WaitTime.
                CraneObj.transform.Translate(Vector3.down * INI.Max_Speed * Time.deltaTime);

                if (CraneObj.transform.position.y < INI.Min_Height)//아래서 위로  
                {
                    Vector3 newPos = CraneObj.transform.position;
                    newPos.y = INI.Min_Height;
                    CraneObj.transform.position = newPos;

                    // The claw animation bool goes false at the bottom and back to true in Reset.
                    _craneAnim.SetBool(INI.s_CraneAnim, false);
                    _curTime += Time.deltaTime;
                    if (_curTime > WaitTime)
                    {
                        _curTime = 0.0f;
                        _myState = DownState.Up;
                    }
                }
                break;
            case DownState.Up:
                // Same pattern as Down: clamp at Max_Height, pause for WaitTime, then hand over to
                // CheckRay.
                CraneObj.transform.Translate(Vector3.up * INI.Max_Speed * Time.deltaTime);

                if (CraneObj.transform.position.y >= INI.Max_Height)//Change Return
                {//위에서 좌측으로
                    Vector3 newPos = CraneObj.transform.position;
                    newPos.y = INI.Max_Height;
                    CraneObj.transform.position = newPos;

                    _curTime += Time.deltaTime;
                    if (_curTime > WaitTime)
                    {
                        _curTime = 0.0f;
                        CheckRay();
                        // StartCoroutine runs CheckRay up to its first yield at once. _myState is
                        // therefore already Return or Reset when this case ends, and this block
                        // does not run again.
                        StartCoroutine(CheckRay());
                    }
                }
                break;
            case DownState.Return:
                // Return goes in two legs: first along local left until world x passes First_X,
                // then along local forward until z passes First_Z. Each leg snaps the claw exactly
                // onto its limit, and a claw already past the limit snaps there on the first
                // frame.
                if (!_moveLeft)
                {
                    CraneObj.transform.Translate(Vector3.left * INI.Max_Speed * Time.deltaTime);


                    if (CraneObj.transform.position.x < INI.First_X)//좌측에서
                    {
                        Vector3 newPos = CraneObj.transform.position;
                        newPos.x = INI.First_X;
                        CraneObj.transform.position = newPos;

                        _moveLeft = true;
                    }
                }
                else//FirstPos로
                {
                    CraneObj.transform.Translate(Vector3.forward * INI.Max_Speed * Time.deltaTime);
                    if (CraneObj.transform.position.z > INI.First_Z)
                    {
                        Vector3 newPos = CraneObj.transform.position;
                        newPos.z = INI.First_Z;
                        CraneObj.transform.position = newPos;

                        // Reaching home ends the drop. _isEnd keeps the still-running CheckRay
                        // from showing a failure popup, and Reset starts with _isReset false so it
                        // first waits for the claw to settle.
                        _isReset = false;
                        _myState = DownState.Reset;
                        UI_Result._isContinuity = false;
                        _isEnd = true;
                    }
                }
                break;
            case DownState.Reset:
                if (_isReset)
                {
                    _curTime += Time.deltaTime;
                    if (_curTime > (WaitTime - 0.5f))
                    {
                        _isReset = false;
                        _curTime = 0.0f;

                        _myState = DownState.Wait;
                    }
                }
                else
                {
                    // The claw counts as settled once its Rigidbody speed is under about 0.39
                    // (squared speed below 0.15). Only then is the UseCoin update sent, with the
                    // current coin count and that count minus one, and the 1 s wait started.
                    if (_craneCol.GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.15f)
                    {
                        _isReset = true;
                        _craneAnim.SetBool(INI.s_CraneAnim, true);

                        //서버 처리
                        AndroidPluginManager.GetInstance().CallHttpConnection_update(AndroidPluginManager.GetInstance().UpdateMap("UseCoin", MainSystem.account.craneCoin.ToString(), (MainSystem.account.craneCoin - 1).ToString(), "1", "1", "", "", ""));
                    }
                }
                break;
        }


        // The move skill runs alongside the state machine, so it keeps swinging during a drop
        // started through DownBtn. The claw swings along x or z by sin(_roundValue) times
        // MoveSkill_Range around _skillPos, at its current height: at 90° it is at
        // +MoveSkill_Range, at 270° at -MoveSkill_Range.
        if (_isMoveSkill)
        {
            _roundValue += Time.deltaTime * INI.MoveSkill_Speed;

            Vector3 dir = Vector3.zero;
            if (_isHor)
            {
                dir.x = Mathf.Sin(_roundValue);
            }
            else
            {
                dir.z = Mathf.Sin(_roundValue);
            }

            Dir = _skillPos + dir * INI.MoveSkill_Range;
            Dir.y = CraneObj.transform.position.y;


            CraneObj.transform.position = positionLimit(Dir);

            // The move sound plays once past the half swing (180°) and again at each full swing.
            if (_isUpMove && 57.2958 * _roundValue > 180)
            {
                _isUpMove = false;
                SoundManager.getInstance.PlayFx(INI.FxSoundType.Move);
            }
            if (57.2958f * _roundValue >= 360.0f)
            {
                _roundValue = 0.0f;
                _skillCount++;

                if (_skillCount >= INI.MoveSkill_Count)
                {
                    _skillCount = 0;
                    _isMoveSkill = false;
                    // The claw is not snapped back if a drop is in progress, up to its Reset.
                    if (_myState != DownState.Down && _myState != DownState.Up && _myState != DownState.Return && _myState != DownState.Reset)
                    {
                        CraneObj.transform.position = _skillPos;
                        _myState = DownState.Wait;
                    }
                }

                _isUpMove = true;
                SoundManager.getInstance.PlayFx(INI.FxSoundType.Move);
            }
        }

        // Ver follows the claw's x and Hor follows its z.
        _verLine.transform.position = new Vector3(CraneObj.transform.position.x, _verLine.transform.position.y, _verLine.transform.position.z);
        _horLine.transform.position = new Vector3(_horLine.transform.position.x, _horLine.transform.position.y, CraneObj.transform.position.z);
    }


    /*---------------- 버튼 & 슬라이드 전환 ----------------*/
    void OnPress(bool isDown)
    {
        // NGUI press callback. A press counts only in Wait with no move skill running. A release,
        // or a press in any other state, clears the flag, which stops MoveFunc.
        if (isDown && _myState == DownState.Wait && !_isMoveSkill)
        {
            _isPressed = true;
        }
        else
        {
            _isPressed = false;
        }
    }

    /// <summary>
    /// Dragging off the button ends steering even while the press is still held.
    /// </summary>
    void OnDragOut()
    {
        Debug.Log("OnDragOut");
        _isPressed = false;
    }


    public void DownBtn()//Down
    {
        // A drop is allowed from Wait or during a move skill, and only with at least one coin. The
        // coin count itself is not changed here.
        if (MainSystem.gameState == INI.GameState.GamePlaying && (_myState == DownState.Wait || _isMoveSkill))
        {
            if (MainSystem.account.craneCoin > 0)
            {
                _curTime = 0.0f;
                _isPressed = false;
                _moveLeft = false;
                _isEnd = false;

                _myState = DownState.Down;
                SoundManager.getInstance.PlayFx(INI.FxSoundType.Down);
            }
        }
    }

    public void WindmillBtn()
    {
        Debug.Log("Windmill");
        // Saves the point the circle is drawn around and returns to. There is no gate here;
        // Manager_Game.SkillBtn checks the game state first.
        _skillPos = CraneObj.transform.position;
        _myState = DownState.Windmill;
        SoundManager.getInstance.PlayFx(INI.FxSoundType.Storm);
    }

    /// <summary>
    /// Returns false with no effect while a move skill is running, so the caller charges the time
    /// cost only on a real start. The claw is lowered by MoveSkill_Y, but _skillPos keeps the
    /// earlier height, and that is where the claw returns when the skill ends outside a drop.
    /// </summary>
    public bool MoveSkillBtn(bool isHor)
    {
        if (!_isMoveSkill)
        {
            Debug.Log("MoveSkill");

            _skillPos = CraneObj.transform.position;
            _isMoveSkill = true;
            _isHor = isHor;

            Vector3 dir = CraneObj.transform.position;
            dir.y -= INI.MoveSkill_Y;
            CraneObj.transform.position = dir;

            SoundManager.getInstance.PlayFx(INI.FxSoundType.Move);
            _isUpMove = true;

            return true;
        }

        return false;
    }


    void MoveFunc()//Z축, X축 이동
    {
        // Steering picks a direction from where the pointer lies relative to this button's screen
        // centre.
        Vector3 sPos = Input.mousePosition;

        Vector3 ePos = MainSystem.GameUIRoot.GetComponentInChildren<Camera>().WorldToScreenPoint(transform.position);

        float sx, sy;

        sx = sPos.x;
        sy = sPos.y;

        // Atan2 gives the angle from the pointer to the centre; adding 180 turns it into the angle
        // from the centre to the pointer, in (0, 360]. A pointer straight above gives atan2 of
        // -90, so 90, which picks forward.
        float angle = Mathf.Atan2(ePos.y - sy, ePos.x - sx) * Mathf.Rad2Deg;
        angle += 180;



        // Four 90° sectors map to right, forward, left and back, each tinting its matching sprite.
        // An angle exactly on a sector edge matches no branch, and the previous _moveDir is
        // reused.
        if (0.0f < angle && angle < 45.0f || 315.0f < angle && angle < 360.0f)
        {
            _moveDir = Vector3.right;
            transform.Find("right").GetComponent<UISprite>().color = _pressColor;
        }
        if (45.0f < angle && angle < 135.0f)
        {
            _moveDir = Vector3.forward;
            transform.Find("up").GetComponent<UISprite>().color = _pressColor;
        }
        if (135.0f < angle && angle < 225.0f)
        {
            _moveDir = Vector3.left;
            transform.Find("left").GetComponent<UISprite>().color = _pressColor;
        }
        if (225.0f < angle && angle < 315.0f)
        {
            _moveDir = Vector3.back;
            transform.Find("down").GetComponent<UISprite>().color = _pressColor;
        }
        CraneObj.transform.Translate(_moveDir * INI.Max_Speed * Time.deltaTime);
        // Clamping after Translate means holding a direction pins the claw against the wall.
        CraneObj.transform.position = positionLimit(CraneObj.transform.position);
    }

    /// <summary>
    /// Clamps x to [-Max_X, Max_X] and z to [-Max_Z, Max_Z], keeping the sign, and leaves y
    /// untouched. If Max_X were 3, an x of -4.2 would become -3.
    /// </summary>
    Vector3 positionLimit(Vector3 curPos)
    {
        Vector3 newPos = curPos;

        if(Mathf.Abs(newPos.x) > INI.Max_X)
        {
            if(newPos.x < 0)
            {
                newPos.x = -INI.Max_X;
            }
            else
            {
                newPos.x = INI.Max_X;
            }
        }

        if (Mathf.Abs(newPos.z) > INI.Max_Z)
        {
            if (newPos.z < 0)
            {
                newPos.z = -INI.Max_Z;
            }
            else
            {
                newPos.z = INI.Max_Z;
            }
        }

        return newPos;
    }

    /// <summary>
    /// Runs once from Up, then restarts itself on each pass while the state stays Return, checking
    /// the grip every time. Only the first pass can record that the claw was still at the top;
    /// later passes start from Return, so isUp is false.
    /// </summary>
    IEnumerator CheckRay()
    {
        bool isUp = false;

        if (_myState != DownState.Reset)
        {
            if (_myState == DownState.Up)
                isUp = true;
            _myState = DownState.Return;
        }

        // Losing the grip on any pass ends the drop at once in Reset, even midway through the
        // return.
        if (!_craneCol.isEnter())
        {
            _myState = DownState.Reset;
            Debug.Log("LostDoll");
        }

        // Each repeat waits about one frame and starts a new CheckRay instance. The loop ends once
        // the state is no longer Return.
        if (_myState == DownState.Return)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            StartCoroutine(CheckRay());
        }
        else
        {
            StopCoroutine(CheckRay());
            // A failed drop shows the result popup. Its second argument is false when the grip was
            // lost before Return began and true when it was lost on the way home. After a full
            // return _isEnd is set, and the pass ends without a popup.
            if (!_isEnd)
            {
                if (isUp)
                    (Instantiate(Resources.Load(INI.p_ResultUI)) as GameObject).GetComponent<UI_Result>().Result(false, false);
                else
                    (Instantiate(Resources.Load(INI.p_ResultUI)) as GameObject).GetComponent<UI_Result>().Result(false, true);

                // Marks a popup as open, which keeps Manager_Game.CoinExhaust from leaving for the
                // lobby.
                Manager_Game.getInstance._resultPopup = true;
            }
        }
    }

    /// <summary>
    /// Polled by Manager_Game to gate its turn timer, skills and preview camera.
    /// </summary>
    public bool isState(DownState state)
    {
        return (_myState == state);
    }
}
