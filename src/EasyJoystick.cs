/*
 * On-screen UI joystick. Pointer down and drag move the handle to the pointer, clamp it within
 * dragRadius, and raise the start and move events with normalized coordinates. Pointer up raises
 * the end event and lets FixedUpdate ease the handle back to the centre. Start finds the enclosing
 * Canvas that screen-point mapping needs. FixedUpdate also sets the alpha from the pressed state
 * and hides the joystick and blocks its input while disabled.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent (typeof(RectTransform))]
public class EasyJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		
		RectTransform _canvas;
		Vector3 globalStickPos;
		bool _returnHandle = false;

		public float returnRate = 15;
		public float dragRadius = 65;
		public RectTransform stick;
		public AlphaControll colorAlpha;

		Vector2 stickOffset = Vector2.zero;
		CanvasGroup canvasGroup;
		bool pressed = false;

		private bool isEnabled = true;

		public event Action<EasyJoystick, Vector2> OnStartJoystickMovement;
		public event Action<EasyJoystick, Vector2> OnJoystickMovement;
		public event Action<EasyJoystick> OnEndJoystickMovement;


		void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
		{
			pressed = true;
			_returnHandle = false;
			stickOffset = GetJoystickOffset (eventData);
			stick.anchoredPosition = stickOffset;

			if (OnStartJoystickMovement != null)
				OnStartJoystickMovement (this, Coordinates);
		}

		void IDragHandler.OnDrag (PointerEventData eventData)
		{
			stickOffset = GetJoystickOffset (eventData);
			stick.anchoredPosition = stickOffset;

			if (OnJoystickMovement != null)
				OnJoystickMovement (this, Coordinates);

		}

		void IPointerUpHandler.OnPointerUp (PointerEventData eventData)
		{
			pressed = false;
			_returnHandle = true;

			if (OnEndJoystickMovement != null)
				OnEndJoystickMovement (this);
		}

		/// <summary>
		/// With dragRadius 65, a stick at (32.5, 0) gives (0.5, 0); at or beyond the radius the
		/// result is the unit direction.
		/// </summary>
		private Vector2 Coordinates {
			get {
				// return a value between 0-1;
				return stick.anchoredPosition.magnitude < dragRadius ? stick.anchoredPosition / dragRadius : stick.anchoredPosition.normalized;
			}
		}

		private Vector2 GetJoystickOffset (PointerEventData eventData)
		{
			// Moves the stick to the pointer's world point on the canvas plane; if mapping fails
			// it keeps its last position, and the offset is then clamped to the radius.
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle (_canvas, eventData.position, eventData.pressEventCamera, out globalStickPos))
				stick.position = globalStickPos;

			var pos = stick.anchoredPosition;

			if (pos.magnitude > dragRadius) {
				pos = pos.normalized * dragRadius;
				stick.anchoredPosition = pos;
			}

			return pos;

		}

		void Start ()
		{
			canvasGroup = GetComponent ("CanvasGroup") as CanvasGroup;
			_returnHandle = true;

			RectTransform rt = GetComponent ("RectTransform") as RectTransform;
			rt.pivot = Vector2.one * 0.5f;
			stick.transform.SetParent (transform);

			//find Canvas
			Transform ct = transform;
			// Walks up through the parents until one has a Canvas; if none does, _canvas stays
			// null.
			do {
				if (ct.GetComponent<Canvas> ()) {
					_canvas = ct.GetComponent ("RectTransform") as RectTransform;
					break;
				} else
					ct = ct.parent;
			} while( ct != null);

		}

		void FixedUpdate ()
		{
			
			//Return Handle
			if (_returnHandle) {
				if (stick.anchoredPosition.magnitude > float.Epsilon) {
					// Removes returnRate times deltaTime of the remaining offset each step, an
					// exponential decay; with returnRate 15 and a 0.02 step, 30% is removed per
					// step.
					stick.anchoredPosition -= new Vector2 (stick.anchoredPosition.x * returnRate, stick.anchoredPosition.y * returnRate) * Time.deltaTime;
				} else
					_returnHandle = false;
			}

			if (isEnabled == false) {
				canvasGroup.alpha = 0;
				canvasGroup.blocksRaycasts = canvasGroup.interactable = false;
			} else if (isEnabled == true) {
				canvasGroup.alpha = pressed ? colorAlpha.pressedAlpha : colorAlpha.idleAlpha;
				canvasGroup.blocksRaycasts = canvasGroup.interactable = true;
			}
		}

		/// <summary>
		/// Gets the move input.
		/// </summary>
		/// <returns>The move input.</returns>
		public Vector3 MoveInput ()
		{
			return new Vector3 (Coordinates.x, Coordinates.y, 0f);
		}

		/// <summary>
		/// Rotate transform based on current joystick movemen
		/// </summary>
		/// <param name="transformToRotate">Transform to rotate.</param>
		/// <param name="speed">Speed.</param>
		public void Rotate (Transform transformToRotate, float speed)
		{
			// Zero input leaves the rotation untouched, since LookRotation has no direction for
			// it; joystick y maps to world z.
			if (Coordinates != Vector2.zero)
				transformToRotate.rotation = Quaternion.Slerp (transformToRotate.rotation, Quaternion.LookRotation (new Vector3 (Coordinates.x, 0f, Coordinates.y)), speed * Time.deltaTime);
		}

		/// <summary>
		/// Determines whether this instance is pressed.
		/// </summary>
		/// <returns><c>true</c> if this instance is pressed; otherwise, <c>false</c>.</returns>
		public bool IsPressed ()
		{
			return pressed;
		}

		public void Enable (bool enable)
		{
			isEnabled = enable;
		}
		
		/// <summary>
		/// Clears only the pressed flag, which returns the alpha to idle; the stick position and
		/// return state are left as they are.
		/// </summary>
		private void OnAlert (bool b)
		{
			pressed = false;
		}
	}
