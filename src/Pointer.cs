/*
 * Turns mouse and touch presses on grids into clicks and drags, and animates items flying back
 * onto their grids. Update raycasts on a press while the pointer is idle in the wait stage, and
 * DragCheck then decides within one second between a click and a drag. While dragging, IOnDrag
 * raycasts every frame so EnterGrid records the hovered grid in nextGrid, steers the Arrow, and on
 * release hands the source Grid to nextGrid. Grid, nextGrid, DragCoro and State are shared by
 * these steps. StopDrag resets them when the battle stage changes.
 */
using KahaGameCore.Interface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Pointer : MonoBehaviour
{
    /// <summary> 单例 </summary>
    public static Pointer Instance { get; private set; }
    /// <summary> 主摄像机 </summary>
    public Camera Camera;

    /// <summary> 当前选中格子 </summary>
    private BaseGrid Grid;
    /// <summary> 下个选中格子 </summary>
    private BaseGrid nextGrid;

    /// <summary> 角色碰撞层 </summary>
    public LayerMask RoleLayerMask;
    /// <summary> 地板碰撞层 </summary>
    public LayerMask GroundLayerMask;
    /// <summary> 触发器碰撞层 </summary>
    public LayerMask TriggerLayerMask;

    /// <summary> 指针状态 </summary>
    public ePointerState State;

    /// <summary> 拖拽协程 </summary>
    private Coroutine DragCoro;

    private void Awake()
    {
        // A second Pointer destroys its own object and returns before subscribing, so only the
        // first instance registers the stage-change handlers.
        if (Instance != null)
        { 
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // 游戏阶段发生变化时，禁用拖拽
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入战斗阶段", (object[] p) =>
        {
            // StopDrag does nothing unless a drag coroutine is running, so these handlers are
            // harmless outside a drag.
            StopDrag();
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入等待阶段", (object[] p) =>
        {
            StopDrag();
        });

    }

    /// <summary>
    /// Presses are handled only while State is None. Check, Drag and the Hang state set by open
    /// panels all block new presses.
    /// </summary>
    private void Update()
    {
        // 按下查看格子内容（只有上阵阶段可进行检查）
        if (State == ePointerState.None && Singleton<BattleCenter>.Instance.CurrentStage == eBattleStage.Wait)
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartSelect();
            }
        }
    }

    /// <summary>
    /// 射线检查
    /// </summary>
    private void RayCheck()
    {
        // Hover detection runs only in the wait stage. A miss, or a hit without a GridHandler,
        // leaves nextGrid unchanged, so the last hovered grid stays the drop target until ExitGrid
        // clears it.
        if (Singleton<BattleCenter>.Instance.CurrentStage != eBattleStage.Wait) return;

        Vector3 pointPos = Input.mousePosition;
        var ray = Camera.main.ScreenPointToRay(pointPos);
        // Only colliders on TriggerLayerMask within 1000 units of the camera are tested.
        if (Physics.Raycast(ray, out RaycastHit hit, 1000, TriggerLayerMask))
        {
            var handler = hit.collider.GetComponent<GridHandler>();

            if (handler != null)
                EnterGrid(handler.Grid);
        }
    }

    /// <summary>
    /// 开始选择格子
    /// </summary>
    private void StartSelect()
    {
        // Records the pressed grid as the drag source before DragCheck decides between click and
        // drag. A press that hits nothing leaves State at None.
        Vector3 pointPos = Input.mousePosition;
        var ray = Camera.main.ScreenPointToRay(pointPos);
        if (Physics.Raycast(ray, out RaycastHit hit, 1000, TriggerLayerMask))
        {
            var handler = hit.collider.GetComponent<GridHandler>();
            Grid = handler.Grid;
            // DragCheck is not kept in DragCoro; only the drag it may start is tracked there.
            StartCoroutine(DragCheck());
        }
    }

    /// <summary>
    /// 单击
    /// </summary>
    public void ClickGrid()
    {
        // State returns to None before the click handler runs, so anything the handler sets on
        // State is kept.
        State = ePointerState.None;
        if (Grid != null) { Grid.OnGridClick(); }
    }

    /// <summary>
    /// 开始拖拽
    /// </summary>
    public void StartDrag(BaseGrid grid)
    {
        // Used by keep-grid icons, which skip the click-or-drag timing. An empty grid cancels the
        // drag and frees the pointer, but this overload does not reject enemy grids.
        if (grid.Item == null)
        {
            State = ePointerState.None;
            return;
        }

        Grid = grid;
        // Only one drag may run at a time; starting another while DragCoro is set throws.
        if (DragCoro != null) throw new System.Exception("错误的协程模式");
        DragCoro = StartCoroutine(IOnDrag());
    }

    /// <summary>
    /// 开始拖拽
    /// </summary>
    public void StartDrag()
    {
        // Drags coming from DragCheck are refused for a missing, empty or enemy grid, and State is
        // reset so new presses are accepted.
        if (Grid == null || Grid.Item == null || Grid is EnemyGrid)
        {
            State = ePointerState.None;
            return;
        }

        if (DragCoro != null) throw new System.Exception("错误的协程模式");
        DragCoro = StartCoroutine(IOnDrag());
    }

    /// <summary>
    /// 停止拖拽
    /// </summary>
    public void StopDrag()
    {
        // Cancels a running drag without calling OnGridEnter on the hovered grid, then does the
        // same cleanup as the end of IOnDrag.
        if (DragCoro != null)
        {
            StopCoroutine(DragCoro);
            State = ePointerState.None;
            Grid = null;
            nextGrid = null;
            DragCoro = null;

            Singleton<KS_MsgCenter>.Instance.SendMessage("隐藏战场格子");
            Singleton<KS_MsgCenter>.Instance.SendMessage("清空检查格子");

            Arrow.Instance.EndDrag();
        }
    }

    /// <summary>
    /// 进入格子
    /// </summary>
    /// <param name="grid"></param>
    public void EnterGrid(BaseGrid grid)
    {
        // Enemy grids are never recorded as drop targets.
        if(grid is EnemyGrid) return;

        nextGrid = grid;
        grid.OnGridCheck();
    }

    /// <summary>
    /// 离开格子
    /// </summary>
    /// <param name="grid"></param>
    public void ExitGrid(BaseGrid grid)
    {
        // Clears the target only if it is the grid being left, so an exit that arrives after
        // entering a newer grid does not lose that newer grid.
        if (nextGrid == grid)
        {
            nextGrid = null;
        }
    }

    /// <summary>
    /// 拖拽检查协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator DragCheck()
    {
        // Check marks the undecided phase, and Update ignores presses while it holds.
        State = ePointerState.Check;
        Vector3 pointerPos = Input.mousePosition;
        // Holding still for one second without release also counts as a drag. At 60 fps the loop
        // runs about 60 frames before moveDelay reaches zero.
        float moveDelay = 1f;

        // 拖拽检测
        do
        {
            moveDelay -= Time.deltaTime;
            // Moving more than 5 screen pixels from the press point decides a drag at once.
            if ((Input.mousePosition - pointerPos).magnitude > 5f)
            {
                State = ePointerState.Drag;
                break;
            }

            // A lifted first touch or a released mouse button before that decides a click.
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
            {
                State = ePointerState.Click;
                break;
            }

            if (Input.GetMouseButtonUp(0))
            {
                State = ePointerState.Click;
                break;
            }

            yield return null;
        }
        while (moveDelay > 0);

        // Timing out while still in Check means the press was held, so it becomes a drag.
        if (State == ePointerState.Check) State = ePointerState.Drag;

        if (State == ePointerState.Drag) StartDrag(); else ClickGrid();
    }

    /// <summary>
    /// 拖拽锚点协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator IOnDrag()
    {
        // The arrow anchor depends on the grid kind. Keep grids use their transform position as it
        // is. Battle grids are projected to the screen half a unit above the grid. Any other kind
        // anchors at zero.
        State = ePointerState.Drag;
        Vector3 panelWPos = Vector3.zero;
        if (Grid is KeepGrid)
        {
            panelWPos = Grid.Grid.transform.position;
        }
        else if (Grid is BattleGrid)
        {
            panelWPos = Camera.main.WorldToScreenPoint(Grid.Grid.transform.position + Vector3.up / 2);
        }
        
        Arrow.Instance.StartDrag(panelWPos);

        // 展示当前格子外区域格子
        Singleton<KS_MsgCenter>.Instance.SendMessage("显示战场格子");     
        do
        {
            // Each frame refreshes the hovered grid and recomputes the anchor, so a moving grid is
            // followed. Both points are converted into the local space of the central canvas
            // rectangle, and the null camera treats that canvas as screen-space overlay.
            RayCheck();

            Vector3 panelViewPos = Vector3.zero;
            if (Grid is KeepGrid)
            {
                panelViewPos = Grid.Grid.transform.position;
            }
            else if (Grid is BattleGrid)
            {
                panelViewPos = Camera.main.WorldToScreenPoint(Grid.Grid.transform.position + Vector3.up / 2);
            }

            // 获取相对位置
            RectTransformUtility.ScreenPointToLocalPointInRectangle(UI_CenterMono.Instance.RectTransform, panelViewPos, null, out Vector2 pointPanelPos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(UI_CenterMono.Instance.RectTransform, Input.mousePosition, null, out Vector2 currentPanelPos);

            // 获取距离和旋转角度
            float dis = Vector2.Distance(pointPanelPos, currentPanelPos);
            // rot is in degrees counterclockwise from the positive x axis. With the pointer 10
            // right and 10 above the anchor, dis is about 14.1 and rot is 45.
            Vector2 dir = (currentPanelPos - pointPanelPos).normalized;
            float rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
         
            Arrow.Instance.OnDraging(dis, rot);

            // Release is checked after the yield, so the drop target is the grid hovered in the
            // frame before release.
            yield return null;

            // 任一触点抬起时结束拖拽
            if (Input.touchCount > 0)
            {
                // Any finished touch ends the drag, not only the first one.
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    if (Input.touches[i].phase == TouchPhase.Ended)
                    {
                        State = ePointerState.None;
                        break;
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                State = ePointerState.None;
            }
        } 
        while (State == ePointerState.Drag);

        // Dropping over no grid simply ends the drag; otherwise the target receives the source
        // grid and handles the move itself.
        if(nextGrid != null)
        {
            nextGrid.OnGridEnter(Grid);
        }

        Singleton<KS_MsgCenter>.Instance.SendMessage("隐藏战场格子");
        Singleton<KS_MsgCenter>.Instance.SendMessage("清空检查格子");
        Arrow.Instance.EndDrag();

        // Clearing DragCoro lets StartDrag run again and turns StopDrag into a no-op.
        Grid = null;
        nextGrid = null;
        DragCoro = null;
    }

    /// <summary>
    /// Holds at most one return animation per grid. A finished entry is set to null rather than
    /// removed.
    /// </summary>
    private Dictionary<BaseGrid, Coroutine> GridReturnCoros = new Dictionary<BaseGrid, Coroutine>();
    
    /// <summary>
    /// 回归格子
    /// </summary>
    /// <param name="grid">基础格子</param>
    /// <param name="target">回归对象</param>
    /// <param name="pos">目标位置</param>
    /// <param name="action">回归完毕回调</param>

    public void ReturnGrid(BaseGrid grid, Transform target, Vector3 pos, System.Action action)
    {
        // A new return for the same grid stops the previous animation first, so that animation's
        // callback never fires.
        if(GridReturnCoros.ContainsKey(grid) && GridReturnCoros[grid] != null)
        {
            StopCoroutine(GridReturnCoros[grid]);
        }    

        GridReturnCoros[grid] = StartCoroutine(GridReturnCoro(grid, target, pos, action));
    }

    /// <summary>
    /// 格子回归协程
    /// </summary>
    /// <param name="grid">基础格子</param>
    /// <param name="target">回归对象</param>
    /// <param name="pos">目标位置</param>
    /// <param name="action">回归完毕回调</param>
    /// <returns></returns>
    private IEnumerator GridReturnCoro(BaseGrid grid, Transform target, Vector3 pos, System.Action action)
    {
        // While flying, the item sits under UI node 2; afterwards it is reparented to the grid and
        // snapped to its origin.
        target.SetParent(UI_CenterMono.Instance.GetNode(2));
        Vector3 cardDis;
        do 
        {
            cardDis = target.position - pos;
            // Each frame covers 15 × deltaTime of the remaining gap. At 60 fps that is 25% per
            // frame, so a 100-unit gap falls below 1 unit after about 17 frames.
            target.position = Vector3.LerpUnclamped(target.position, pos, 15 * Time.deltaTime);
            yield return null;
        }
        while (cardDis.magnitude > 1.0f);

        target.SetParent(grid.Grid.transform);
        target.transform.localPosition = Vector3.zero;
        // The callback runs after the snap. Only keep grids play the arrival sound.
        action?.Invoke();

        if(grid is KeepGrid)
        AudioManager.Instance.PlayOnceSingle("UI_CardArrived",0.2f);

        GridReturnCoros[grid] = null;
    }
}
