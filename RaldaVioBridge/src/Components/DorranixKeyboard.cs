/*
 * Stores keyboard options for a TMP input field on the same GameObject and mirrors them to a
 * runtime IDorranixKeyboard created by the component factory at Start. Each setter changes one
 * stored value and, only if it differs, sends a fresh DorranixKeyboardSettings snapshot through
 * ApplySettings. Before Start, or without a factory, changes are only stored and reach the
 * keyboard later through Initialize. In the editor, Reset and OnValidate fill in the input field
 * reference.
 */
using RaldaVio.ComponentAPI;
using TMPro;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(TMP_InputField))]
	public class DorranixKeyboard : DorranixControlComponent
	{
		/// <summary>
		/// Filled by EnsureInputField from the TMP_InputField that RequireComponent keeps on this
		/// GameObject.
		/// </summary>
		[SerializeField] [HideInInspector] private TMP_InputField _inputField;
		[SerializeField] [HideInInspector] private bool _isHidden;
		[SerializeField] [HideInInspector] private bool _duplicatedInput = true;
		[SerializeField] [HideInInspector] private bool _canAttach;
		[SerializeField] [HideInInspector] private bool _activateImmediately;
		[SerializeField] [HideInInspector] private bool _deactivateImmediately;
		[SerializeField] [HideInInspector] private Vector3 _offsetPosition;
		[SerializeField] [HideInInspector] private Vector3 _offsetRotation;
		[SerializeField] [HideInInspector] private Transform _attachTransform;
		
		/// <summary>
		/// Null before Start, and also after it if the factory is missing or returns another type.
		/// </summary>
		private IDorranixKeyboard _keyboard;
		
		public TMP_InputField InputField => _inputField;
		public bool IsHidden => _isHidden;
		public bool DuplicatedInput => _duplicatedInput;
		public bool CanAttach => _canAttach;
		public bool ActivateImmediately => _activateImmediately;
		public bool DeactivateImmediately => _deactivateImmediately;
		public Vector3 OffsetPosition => _offsetPosition;
		public Vector3 OffsetRotation => _offsetRotation;
		public Transform AttachTransform => _attachTransform;
		
		/// <summary>
		/// Like every setter below, it returns early on an unchanged value so no redundant
		/// ApplySettings call is made.
		/// </summary>
		public void SetHiddenState(bool isHidden)
		{
			if (_isHidden == isHidden)
			{
				return;
			}

			_isHidden = isHidden;
			ApplyRuntimeSettings();
		}

		public void SetDuplicatedInputState(bool duplicatedInput)
		{
			if (_duplicatedInput == duplicatedInput)
			{
				return;
			}

			_duplicatedInput = duplicatedInput;
			ApplyRuntimeSettings();
		}

		public void SetCanAttachState(bool canAttach)
		{
			if (_canAttach == canAttach)
			{
				return;
			}

			_canAttach = canAttach;
			ApplyRuntimeSettings();
		}

		public void SetActivateImmediatelyState(bool activateImmediately)
		{
			if (_activateImmediately == activateImmediately)
			{
				return;
			}

			_activateImmediately = activateImmediately;
			ApplyRuntimeSettings();
		}

		public void SetDeactivateImmediatelyState(bool deactivateImmediately)
		{
			if (_deactivateImmediately == deactivateImmediately)
			{
				return;
			}

			_deactivateImmediately = deactivateImmediately;
			ApplyRuntimeSettings();
		}

		public void SetOffsetPosition(Vector3 offsetPosition)
		{
			if (_offsetPosition == offsetPosition)
			{
				return;
			}

			_offsetPosition = offsetPosition;
			ApplyRuntimeSettings();
		}

		public void SetOffsetRotation(Vector3 offsetRotation)
		{
			if (_offsetRotation == offsetRotation)
			{
				return;
			}

			_offsetRotation = offsetRotation;
			ApplyRuntimeSettings();
		}

		public void SetAttachTransform(Transform attachTransform)
		{
			if (_attachTransform == attachTransform)
			{
				return;
			}

			// Transform uses Unity's overloaded ==, so a destroyed transform compares equal to
			// null.
			_attachTransform = attachTransform;
			ApplyRuntimeSettings();
		}

		/// <summary>
		/// The struct is returned by value, so editing the result changes nothing until it is
		/// passed to SetKeyboardSettings.
		/// </summary>
		public DorranixKeyboardSettings GetKeyboardSettings()
		{
			return GetSettings();
		}

		public void SetKeyboardSettings(DorranixKeyboardSettings settings)
		{
			// All eight fields are compared; if every one matches, nothing is written and nothing
			// is sent.
			if (GetSettings().HasSameValues(settings))
			{
				return;
			}

			_isHidden = settings.IsHidden;
			_duplicatedInput = settings.DuplicatedInput;
			_canAttach = settings.CanAttach;
			_activateImmediately = settings.ActivateImmediately;
			_deactivateImmediately = settings.DeactivateImmediately;
			_offsetPosition = settings.OffsetPosition;
			_offsetRotation = settings.OffsetRotation;
			_attachTransform = settings.AttachTransform;
			// One ApplySettings call covers all eight fields, instead of one call per changed
			// field.
			ApplyRuntimeSettings();
		}

		private void Reset()
		{
			EnsureInputField();
		}

		private void OnValidate()
		{
			EnsureInputField();
		}

		/// <summary>
		/// An existing reference is kept; a lookup happens only while the field is still empty.
		/// </summary>
		private void EnsureInputField()
		{
			if (_inputField != null)
			{
				return;
			}

			TryGetComponent(out _inputField);
		}

		private void Start()
		{
			_keyboard = DorranixBridge.ComponentsFactory?.CreateComponent(ComponentType.KEYBOARD, this) as IDorranixKeyboard;
			// The keyboard receives the input field and a snapshot of the stored options in a
			// single call.
			_keyboard?.Initialize(_inputField, GetSettings());
		}

		private void OnDestroy()
		{
			_keyboard?.Clear();
		}

		private void ApplyRuntimeSettings()
		{
			// Does nothing until Start has created the keyboard.
			_keyboard?.ApplySettings(GetSettings());
		}

		private DorranixKeyboardSettings GetSettings()
		{
			return new DorranixKeyboardSettings
			{
				IsHidden = _isHidden,
				DuplicatedInput = _duplicatedInput,
				CanAttach = _canAttach,
				ActivateImmediately = _activateImmediately,
				DeactivateImmediately = _deactivateImmediately,
				OffsetPosition = _offsetPosition,
				OffsetRotation = _offsetRotation,
				AttachTransform = _attachTransform
			};
		}
	}
}
