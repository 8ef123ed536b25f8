/*
 * Handles clicking and dragging a unit on the board. A mouse press raises Clicked, or
 * DoubleClicked when it comes within 0.2 s of the previous click, and records how far the grab
 * point is from the object. Dragging sets Moving, and Update then follows the cursor over the
 * board collider each frame, with Dragging able to veto each step. On release, Dropped decides
 * whether the move ends. The static _movingUnit is shared by every instance, so a release on
 * another visual reaches the one being dragged.
 */
using System.Collections.Generic;
using PRIREREN;
using UnityEngine;

public class UnitVisual : VisualBase
{
    public event UnitVisualDragHandler Dragging;
    public event UnitVisualDropHandler Dropped;
    public event UnitVisualSelectionHandler Clicked;
    public event UnitVisualRecentringHandler DoubleClicked;

    /// <summary>
    /// Return true to let the visual move to the board point under the cursor; return false to
    /// leave it where it is this frame.
    /// </summary>
    public delegate bool UnitVisualDragHandler(UnitVisual visual, Vector2 uv);

    /// <summary>
    /// Return true to end the move; return false and the visual stays in moving mode.
    /// </summary>
    public delegate bool UnitVisualDropHandler(UnitVisual visual, bool hasHit, Vector2 uv);

    public delegate void UnitVisualRecentringHandler(Unit unit, bool selectUnit);

    public delegate void UnitVisualSelectionHandler(UnitVisual sender);

    /// <summary>
    /// Holds the region a drop came from; the subclasses add the recruited unit, the recruited
    /// general, or the parent unit and sub-units being split.
    /// </summary>
    public class DropData
    {
        private int _sourceRegion;

        public DropData(int sourceRegion)
        {
            _sourceRegion = sourceRegion;
        }

        public int SourceRegion
        {
            get
            {
                return _sourceRegion;
            }
        }
    }

    public class RecruitDropData : DropData
    {
        private Unit _recruitedUnit;

        public RecruitDropData(int recruitRegion, Unit recruitedUnit)
            : base(recruitRegion)
        {
            _recruitedUnit = recruitedUnit;
        }

        public Unit RecruitedUnit
        {
            get
            {
                return _recruitedUnit;
            }
        }
    }

    public class VDLMDropData : DropData
    {
        private Army _recruitedGeneral;

        public VDLMDropData(int VDLMRegion, Army recruitedGeneral)
            : base(VDLMRegion)
        {
            _recruitedGeneral = recruitedGeneral;
        }

        public Army RecruitedGeneral
        {
            get
            {
                return _recruitedGeneral;
            }
        }
    }

    public class SplitDropData : DropData
    {
        private Unit _parentUnit;
        private List<SubUnit> _subUnitsToSplit;

        public SplitDropData(int sourceRegion, Unit parentUnit, List<SubUnit> subUnitsToSplit)
            : base(sourceRegion)
        {
            _parentUnit = parentUnit;
            _subUnitsToSplit = subUnitsToSplit;
        }

        public Unit ParentUnit
        {
            get
            {
                return _parentUnit;
            }
        }

        public List<SubUnit> SubUnitsToSplit
        {
            get
            {
                return _subUnitsToSplit;
            }
        }
    }

    public class DebugDropData : DropData
    {
        public DebugDropData(int sourceRegion)
            : base(sourceRegion)
        {
        }
    }

    /// <summary>
    /// Shared by all instances and taken from the first BoardVisual found; every drag and drop
    /// raycast is made against this collider.
    /// </summary>
    private static Collider _dragConstraint;

    private Vector3 _hitOffset;

    private Unit _unit;

    private DropData _currentDropData = null;

    private float _lastClickTime = 0.0f;

    // when a general is dragged and dropped to base, no delayed click must be triggered
    private bool _moving = false;

    /// <summary>
    /// Only one visual is tracked here; setting Moving to false on any instance clears it.
    /// </summary>
    private static UnitVisual _movingUnit;

    public Unit Unit
    {
        get
        {
            return _unit;
        }

        set
        {
            _unit = value;
        }
    }

    public bool Moving
    {
        set
        {
            _moving = value;

            // when a unit is being moved, we count it to be the "Moving" one.
            _movingUnit = _moving ? this : null;
        }
    }

    public DropData CurrentDropData
    {
        get
        {
            return _currentDropData;
        }

        set
        {
            _currentDropData = value;
        }
    }

    private void Awake()
    {
        // Only the first visual to wake looks up the board; later ones reuse the static collider.
        if (_dragConstraint == null)
        {
            _dragConstraint = (FindObjectOfType(typeof(BoardVisual)) as BoardVisual).collider;
        }
    }

    private void OnMouseDown()
    {
        if (!CanInteract)
        {
            // Unit's interaction is disabled because of popup, border decision,
            // scenario, debug or station interaction. 
            return;
        }

        // hack: prevent lags in double-click, when a unit is already being moved
        if (_moving)
        {
            return;
        }

        // Example: clicks at 1.00 s and 1.15 s differ by 0.15, which is under 0.2, so the second
        // one is a double click.
        float time = Time.time;
        if ((time - _lastClickTime) < 0.2)
        {
            // disable movement when double-clicking
            Moving = false;
            // A double click also turns off interaction for this visual and leaves _lastClickTime
            // unchanged.
            InteractionEnabled = false;
            if (DoubleClicked != null)
            {
                DoubleClicked(Unit, false);
            }
            return;
        }
        else
        {
            if (Clicked != null)
            {
                Clicked(this);
            }
        }
        _lastClickTime = time;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        // Later rays are shifted by this offset, so the unit keeps its place relative to the
        // cursor instead of snapping its pivot under it.
        if (collider.Raycast(ray, out hit, float.PositiveInfinity))
        {
            _hitOffset = transform.position - hit.point;
        }
    }

    public void DoMouseUp()
    {
        OnMouseUp();
    }

    private void OnMouseUp()
    {
        // The release can reach a different visual than the one being dragged, so it is forwarded
        // to the dragged one.
        if ((_movingUnit != null) && (_movingUnit != this))
        {
            _movingUnit.DoMouseUp();
            return;
        }

        _movingUnit = null;

        if (!_moving)
        { 
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Uses the same offset as Update, so the drop point matches the last drag position.
        ray.origin += _hitOffset;
        RaycastHit hit = new RaycastHit();
        bool hasHit = _dragConstraint.Raycast(ray, out hit, float.PositiveInfinity);

        if (Dropped != null)
        {
            // Moving stays true only when the handler returns false.
            Moving = !Dropped(this, hasHit, hit.textureCoord);
        }
        else
        {
            Moving = false;
        }
    }

    private void OnMouseDrag()
    {
        // disable unit move when MP <= 0
        if ((Unit != null) && (Unit.MovementPoints <= 0))
        {
            return;
        }

        if (!CanInteract)
        {
            // Unit's interaction is disabled because of popup, border decision,
            // scenario, debug or station interaction.
            return;
        }

        Moving = true;
    }

    private void Update()
    {
        if (_moving)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            ray.origin += _hitOffset;
            RaycastHit hit = new RaycastHit();
            if (_dragConstraint.Raycast(ray, out hit, float.PositiveInfinity))
            {
                if (Dragging == null || Dragging(this, hit.textureCoord))
                {
                    // The unit is lifted 0.05 above the hit point on the board.
                    transform.position = hit.point + 0.05f * Vector3.up;
                }
            }
        }
    }

    public void AbortVisualMoving()
    {
        if (!_moving)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        ray.origin += _hitOffset;
        RaycastHit hit = new RaycastHit();
        // The drop is reported with hasHit set to false, because no raycast is made on this path.
        if (Dropped != null)
        {
            Moving = !Dropped(this, false, hit.textureCoord);
        }
        else
        {
            Moving = false;
        }

		Debug.Log("[UnitVisual] abord visual moving");
    }
}
