using UnityEngine;
using System;
using PRIREREN.Enums;

/// <summary>
/// A class that handles everything needed to drag a token piece around.
/// Handles its visual and its collider.
/// </summary>
public class TokenVisual : MonoBehaviour {

	/// <summary>
	/// Delegate that will handle click event of the token.
	/// </summary>
	public delegate void TokenVisualClickHandler(Vector2 uv1);

	/// <summary>
	/// Delegate that will handle draging of the token.
	/// </summary>
	public delegate bool TokenVisualDragHandler();

	/// <summary>
	/// Delegate that will handle drop of the token.
	/// </summary>
	public delegate void TokenVisualDropHandler(Vector2 uv0, Vector2 uv1);

	/// <summary>
	/// Handles dragging events.
	/// </summary>
	public event TokenVisualDragHandler Dragged;

	/// <summary>
	/// Handles drag and drop ending events.
	/// </summary>
	public event TokenVisualDropHandler Dropped;

	/// <summary>
	/// Handles click events.
	/// </summary>
	public event TokenVisualClickHandler Clicked;

	/// <summary>
	/// The GridVisual instance.
	/// </summary>
	private GridVisual _gridVisual;

	/// <summary>
	/// The drag constraint is a collider that defines the universe where the token can be dragged.
	/// </summary>
	private static Collider _dragConstraint;

	/// <summary>
	/// Used to record before the begining of the drag the object's uv.
	/// </summary>
	private Vector2 _uv;

	/// <summary>
	/// Boolean used during the drag to remember that it's a drag and not a simple click in progress.
	/// </summary>
	private bool _dragging;

	/// <summary>
	/// Type of the token.
	/// </summary>
	public TokenType Token;

	/// <summary>
	/// _dragConstraint is static and shared by all tokens. The first token to wake takes it from
	/// the GridVisual collider, so a GridVisual must be in the scene.
	/// </summary>
	void Awake() {
		_gridVisual = GameObject.FindObjectOfType(typeof(GridVisual)) as GridVisual;
		if (_dragConstraint == null) {
			_dragConstraint = _gridVisual.collider;
		}
	}
	
	void OnMouseDrag() {
		// Dragged is asked every frame and can veto the move. With no subscriber the token never
		// moves.
		if (Dragged != null && Dragged()) {
			//Remember to keep proportions of GridVisual, the aspect ratio is not free to be distorted!!
			
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if (_dragConstraint.Raycast(ray, out hit, Mathf.Infinity)) {
				transform.position = _gridVisual.uvToWorld(hit.textureCoord.x, hit.textureCoord.y);
				
				// Only the first drag frame records _uv, so Dropped receives the start and end
				// coordinates.
				if (!_dragging) {
					_uv = hit.textureCoord;
				}
				_dragging = true;
			}
		}
	}
	
	void OnMouseUp() {
		// The flag is cleared before the raycast, so releasing outside the constraint still ends
		// the drag but raises no Dropped.
		bool wasDragging = _dragging;
		_dragging = false;
		
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if (_dragConstraint.Raycast(ray, out hit, Mathf.Infinity)) {
			if (wasDragging && Dropped != null) {
				Dropped(_uv, hit.textureCoord);
			}
		}
	}
	
	void OnMouseDown() {
		//Remember to keep proportions of GridVisual, the aspect ratio is not free to be distorted!!
		
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// Clicked fires on every press that hits the constraint, including presses that later
		// become drags.
		if (_dragConstraint.Raycast(ray, out hit, Mathf.Infinity)) {
			if (Clicked != null) {
				Clicked(hit.textureCoord);
			}
		}
	}

}
