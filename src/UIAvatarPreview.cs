// Stands in for the encyclopedia's model preview window, written from DictionaryFishMain's use; loads through
// LegacyUICharacterLoadAndGesture and CharacterLoader as RideMenuMain's preview does.
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Shows one coordinate avatar model with a drag-to-rotate area, plus a description text on the
	/// right side of the canvas. Init and then Start must run before UpdateCoordinateModel, and
	/// UpdateNormal must be called every frame to drive loading.
	/// </summary>
	public class UIAvatarPreview
	{
		public enum LocateType
		{
			Fish,
		}

		/// <summary>
		/// A ready model is scaled by this times the rate from SetModelSizeRate: with a rate of 0.5
		/// the model gets scale 1.5.
		/// </summary>
		private const float BaseModelScale = 3.0f;
		private const float DescriptionWidth = 480.0f;

		public LocateType locateType;
		// A model is shown (or being loaded) in the preview
		public bool _previewFlag;

		private SaveData _saveData;
		private UICanvas _uiCanvas;
		private CharacterManager _characterManager;
		private LegacyUICreator _uiCreator;
		private LegacyUICharacterLoadAndGesture _loadAndGesture;
		private CustomText _descriptionText;
		private Character _previewChara;
		/// <summary>
		/// True from UpdateCoordinateModel until initPreviewModel finishes the model or the model
		/// is destroyed; IsBusy reports it.
		/// </summary>
		private bool _loading;
		private float _modelSizeRate = 1.0f;

		public UIAvatarPreview(SaveData saveData)
		{
			_saveData = saveData;
		}

		public void Init(UICanvas uiCanvas, UICanvas previewCanvas, FieldMessageResource message, CharacterManager characterManager, CharacterLoader characterLoader, LegacyUICanvasAutorotation canvasOrientation, LegacyUICreator uiCreator, MasterDatas masterDatas)
		{
			_uiCanvas = uiCanvas;
			_characterManager = characterManager;
			_uiCreator = uiCreator;

			_loadAndGesture = new LegacyUICharacterLoadAndGesture();
			// The loader draws with the preview canvas's sort order and camera, while the drag
			// area and the text go on the main canvas.
			_loadAndGesture.Init(previewCanvas.getOrderInLayer(), previewCanvas.getWorldCamera());
			_loadAndGesture.SetLeft(false);
			_loadAndGesture.characterLoader = characterLoader;
			_loadAndGesture.characterStoreDatas = new LegacyUICharacterStoreData[0];
			_loadAndGesture.canvasOrientation = canvasOrientation;
		}

		// Builds the drag area and the description text; the model comes with the first UpdateCoordinateModel.
		public void Start()
		{
			_loadAndGesture.ResetGesture();
			_loadAndGesture.modelDragArea = _uiCreator.CreateGestureView(_uiCanvas.canvasTransform, _loadAndGesture.modelAreaGesture);
			_loadAndGesture.modelAreaGesture.drag = new LegacyUIGestureRecognizer.DragCallback(_loadAndGesture.OnDragModelRotateForUIAvatarPreview);
			// Dragging stays off until a model is ready; initPreviewModel turns it on.
			_loadAndGesture.SetModelGestureEnabled(false);

			_descriptionText = _uiCreator.CreateClipRectText();
			_descriptionText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_descriptionText.SetFontSize(22);
			_descriptionText.alignment = TextAnchor.UpperLeft;
			_descriptionText.rectTransform.SetParent(_uiCanvas.canvasTransform, false);
			_descriptionText.rectTransform.sizeDelta = new Vector2(DescriptionWidth, 0);
			_descriptionText.text = string.Empty;
			// The text stays hidden until the first model is requested with first set.
			_descriptionText.gameObject.SetActive(false);
			Resize();
		}

		public void UpdateNormal()
		{
			// While the loader still has work, it is stepped and the readiness check waits for a
			// later frame.
			if (_loadAndGesture.characterLoader.GetRunCount() > 0)
			{
				_loadAndGesture.characterLoader.Update();
				return;
			}
			if (_loading && !Character.IsNullOrDestroy(_previewChara))
			{
				// Readiness is polled every frame until it reports Ready. The model is then set up
				// once, and _loading drops to false so this check stops.
				LegacyUICharacterState state = _loadAndGesture.CheckModelReady(_previewChara, _saveData, _characterManager);
				if (state == LegacyUICharacterState.Ready)
				{
					initPreviewModel();
				}
			}
		}

		// Without a model shown only pending loads are run to their end, so nothing is left half loaded.
		public void UpdateEndingAnimation()
		{
			if (_loadAndGesture.characterLoader.GetRunCount() > 0)
			{
				_loadAndGesture.characterLoader.Update();
			}
		}

		public bool IsBusy()
		{
			return _loading;
		}

		public void SetModelSizeRate(float rate)
		{
			_modelSizeRate = rate;
		}

		// Replaces the shown model with the coordinate avatarId; first is set when no model was shown before.
		public void UpdateCoordinateModel(int avatarId, bool first, MasterDatas masterDatas)
		{
			// The old model is removed even if avatarId is unknown, so an unknown id leaves the
			// preview empty with _previewFlag unchanged.
			destroyPreviewModel();
			CoordinateData coordData = masterDatas.masterCoordinateData.GetById(avatarId);
			if (coordData == null)
			{
				return;
			}
			if (first)
			{
				_loadAndGesture.ResetGesture();
				_descriptionText.gameObject.SetActive(true);
			}
			CharacterCoordinateAvatarData avatarData = new CharacterCoordinateAvatarData(avatarId, null, coordData);
			// The preview model is an ordinary character from the character manager, placed at the
			// origin; its name display and talking are turned off.
			_previewChara = _characterManager.AddUnknownCharacter(Vector3.zero, 0f, 0, avatarData);
			_previewChara.useModelObject = false;
			_previewChara.displayNameVisible = false;
			_previewChara.talkEnabled = false;
			_loadAndGesture.SetCurrentCharacter(_previewChara);
			_loadAndGesture.SetModelGestureEnabled(false);
			_previewFlag = true;
			_loading = true;
			// If the model is ready at once it is set up here; otherwise UpdateNormal finishes it
			// on a later frame.
			if (_loadAndGesture.CheckModelReady(_previewChara, _saveData, _characterManager) == LegacyUICharacterState.Ready)
			{
				initPreviewModel();
			}
		}

		public void SetDescription(string desc)
		{
			_descriptionText.text = desc;
		}

		public void Resize()
		{
			// Before Start neither step has anything to move: the drag area is checked here, and
			// the text is checked inside locatePreview.
			if (_loadAndGesture.modelDragArea != null)
			{
				_loadAndGesture.Resize();
			}
			locatePreview();
		}

		public void Release()
		{
			destroyPreviewModel();
			_previewFlag = false;
			// The drag area and the text are destroyed immediately and nulled, so Start must run
			// again before the preview is reused.
			if (_loadAndGesture.modelDragArea != null)
			{
				UnityEngine.Object.DestroyImmediate(_loadAndGesture.modelDragArea.gameObject);
				_loadAndGesture.modelDragArea = null;
			}
			if (_descriptionText != null)
			{
				UnityEngine.Object.DestroyImmediate(_descriptionText.gameObject);
				_descriptionText = null;
			}
		}

		private void initPreviewModel()
		{
			_previewChara.modelObject.DuplicateMaterial();
			_loadAndGesture.SetCharacterScale(BaseModelScale * _modelSizeRate);
			_loadAndGesture.ActiveCharacter(_previewChara);
			_loadAndGesture.InitCurrentModel();
			_loadAndGesture.SetModelGestureEnabled(true);
			_loading = false;
			// Placement runs again now that _loading is false, which lets locatePreview move the
			// model as well as the text.
			locatePreview();
		}

		// Fish: the list sits on the left, so the model and its description take the right half of the canvas.
		private void locatePreview()
		{
			if (_descriptionText == null)
			{
				return;
			}
			UICoordinateSystem coords = _uiCanvas.getCoords();
			// On a canvas running from x 0 to 1280, rightX is 960 and the 480-wide text gets an
			// anchored x of 720, placed 30 percent up from the bottom.
			float rightX = coords.getLeftX() + coords.getWidth() * 0.75f;
			_descriptionText.rectTransform.anchoredPosition = new Vector2(rightX - DescriptionWidth * 0.5f, coords.getBottomY() + coords.getHeight() * 0.3f);
			if (!Character.IsNullOrDestroy(_previewChara) && !_loading)
			{
				// The model goes on the same three-quarter line at 60 percent of the height,
				// passed to the loader as fractions.
				_loadAndGesture.SetPositionForUIAvatarPreview(0.75f, 0.6f);
			}
		}

		// Render settings are put back before the model returns to the character manager, as RideMenuMain does.
		private void destroyPreviewModel()
		{
			if (Character.IsNullOrDestroy(_previewChara))
			{
				return;
			}
			// Render settings are restored only when the model had finished loading.
			if (_previewChara.IsModelReady())
			{
				_previewChara.modelObject.SetLightProbeEnabled(true);
				_previewChara.modelObject.SetOrderInLayer(0);
				_previewChara.modelObject.SetAlphaEnabled(false);
				_previewChara.modelObject.SetLookAtIKEnabled(true);
				_previewChara.modelObject.SetUpdateWhenOffscreen(false);
			}
			_characterManager.RemoveCharacter(_previewChara);
			_previewChara = null;
			// The loader drops the character, so it no longer drives the removed model.
			_loadAndGesture.SetCurrentCharacter(null);
			_loading = false;
		}
	}
}
