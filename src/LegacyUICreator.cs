/*
 * Builds UI widgets for the legacy UI layer, mostly by cloning prefabs held in a
 * LegacyUICreatorResources object and returning the component that callers work with from each
 * clone. A few builders assemble objects in code instead: a free-scroll table view, a gesture view
 * under a given parent, a choice button and a pair of scroll arrows. The last two are built
 * through LegacyUIRawImageButton and LegacyUIRawImage, which receive the creator itself, so those
 * types can call back into it for their own prefabs. The resources object must have its prefab
 * fields filled before the matching Create or Get method is called.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUICreator
    {
        /// <summary>
        /// The holder is kept by reference, so prefab fields assigned after construction are still
        /// seen by later calls, since every method reads the field at call time.
        /// </summary>
        private LegacyUICreatorResources _uiCreatorResources;
    
        public LegacyUICreator(LegacyUICreatorResources uiCreatorResources)
        {
            _uiCreatorResources = uiCreatorResources;
        }

        /// <summary>
        /// Reads the material straight from the prefab's RawImage, so no GameObject is instantiated
        /// to get it.
        /// </summary>
        public Material GetRawImageMaterial()
        {
            var rawImage = _uiCreatorResources.prefabRawImage.GetComponent<RawImage>();
            return rawImage.material;
        }

        public Material GetClipRectRawImageMaterial()
        {
            var rawImage = _uiCreatorResources.prefabClipRectRawImage.GetComponent<RawImage>();
            return rawImage.material;
        }

        /// <summary>
        /// Each call clones the prefab into a new root-level GameObject with no parent, so the
        /// caller must parent it; the result is null if the prefab has no RawImage.
        /// </summary>
        public RawImage CreateRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabRawImage);
            return obj.GetComponent<RawImage>();
        }

        public RawImage CreateClipRectRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabClipRectRawImage);
            return obj.GetComponent<RawImage>();
        }

        public NinePatchRawImage CreateNinePatchRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabNinePatchRawImage);
            return obj.GetComponent<NinePatchRawImage>();
        }

        public NinePatchRawImage CreateNinePatchClipRectRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabNinePatchClipRectRawImage);
            return obj.GetComponent<NinePatchRawImage>();
        }

        public NumberRawImage CreateNumberRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabNumberRawImage);
            return obj.GetComponent<NumberRawImage>();
        }

        public NumberRawImage CreateNumberClipRectRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabNumberClipRectRawImage);
            return obj.GetComponent<NumberRawImage>();
        }

        public TileRawImage CreateTileRawImage()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabTileRawImage);
            return obj.GetComponent<TileRawImage>();
        }

        public CustomText CreateText()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabText);
            return obj.GetComponent<CustomText>();
        }

        /// <summary>
        /// Unlike the other text builders, the ruby text prefab is looked up for LegacyUIText
        /// rather than CustomText.
        /// </summary>
        public LegacyUIText CreateRubyText()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabRubyText);
            return obj.GetComponent<LegacyUIText>();
        }


        public CustomText CreateClipRectText()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabClipRectText);
            return obj.GetComponent<CustomText>();
        }

        public CanvasPartsButtonComponent CreateButton()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabButton);
            return obj.GetComponent<CanvasPartsButtonComponent>();
        }

        public CanvasPartsButtonDraggableComponent CreateDragButton()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabDragButton);
            return obj.GetComponent<CanvasPartsButtonDraggableComponent>();
        }

        /// <summary>
        /// Returns the whole clone instead of a component, so the caller fetches whatever
        /// components it needs from it.
        /// </summary>
        public GameObject CreateRawImageButton()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabRawImageButton);
            return obj;
        }

        public GameObject CreateTableView()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabTableView);
            return obj;
        }

        /// <summary>
        /// Adding RectMask2D to a plain GameObject turns its Transform into a RectTransform,
        /// because that component requires one. The ScrollRect scrolls the "Content" child, which
        /// has a top-left anchor and a pivot of (0,1), so its top-left corner stays fixed and size
        /// changes extend it right and downward.
        /// </summary>
        public GameObject CreateFreeScrollTableView()
        {
            var root = new GameObject("freescroll_table_view");
            root.layer = UIGlobal.LAYER_ID_UI;
            root.AddComponent<RectMask2D>();
            root.AddComponent<BoxCollider2D>();
            var scroll = root.AddComponent<ScrollRect>();
            root.AddComponent<LegacyUIFreeScrollTableView>();
            
            var content = new GameObject("Content");
            content.layer = UIGlobal.LAYER_ID_UI;
            var rectTransform = content.AddComponent<RectTransform>();
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            rectTransform.pivot = new Vector2(0, 1);
            // Passing false keeps the anchor and pivot just set as local values instead of
            // recomputing them to preserve a world position.
            rectTransform.SetParent(root.transform, false);
            // ScrollRect moves only the RectTransform assigned here, so without this line the
            // content child would never scroll.
            scroll.content = rectTransform;

            return root;
        }

        public GameObject CreateRawImageSlider()
        {
            var obj = GameObject.Instantiate(_uiCreatorResources.prefabRawiImageSlider);
            return obj;
        }

        /// <summary>
        /// Creates a gesture overlay under the given parent and returns it with interaction
        /// disabled, so it does not react until the caller enables it.
        /// </summary>
        public LegacyUIView CreateGestureView(Transform parent, LegacyUIGestureRecognizer gesture)
        {
            var gameObject = new GameObject();
            var rectTransform = gameObject.AddComponent<RectTransform>();
            var legacyUiGestureView = gameObject.AddComponent<LegacyUIGestureView>();
            rectTransform.SetAnchor(RectTransformAnchor.StretchStretch);
            // With stretch anchors, sizeDelta is the offset from the parent's size, so zero makes
            // the view exactly as wide and tall as the parent.
            rectTransform.sizeDelta = new Vector2(0, 0);
            gameObject.layer = UIGlobal.LAYER_ID_UI;
            rectTransform.SetParent(parent, false);
            legacyUiGestureView.AddBoxCollider();
            legacyUiGestureView.AddGestureRecognizer(gesture);
            legacyUiGestureView.SetDepth(400f);
            legacyUiGestureView.SetUserInteractionEnabled(false);
            
            return legacyUiGestureView;
        }

        /// <summary>
        /// Builds a nine-patch button from a fixed texture region, sized 128 by 64 with a collider
        /// of the same size, so the touch area matches what is drawn.
        /// </summary>
        public LegacyUIRawImageButton CreateChoiceButton(RectTransform rectTransform, UnityEngine.Object texture, int width, int height, string message)
        {
            var choiceButton = new LegacyUIRawImageButton(this);
            choiceButton.SetParent(rectTransform);
            choiceButton.baseImage.SetImage(texture);
            choiceButton.baseImage.SetUVPixel(512, 352, 56, 48);
            // Left and right borders of 24 pixels keep the side edges of the region unscaled while
            // the middle stretches to the 128-pixel width.
            choiceButton.baseImage.SetNinePatchBorder(24, 0.0f, 24, 0.0f);
            choiceButton.SetSize(128, 64);
            choiceButton.SetColliderSize(128, 64);
            choiceButton.SetText(message);
            return choiceButton;
        }

        /// <summary>
        /// Creates two hidden arrows from the same texture region and size; only their rotation
        /// tells them apart, and the caller must call SetActive(true) to show them.
        /// </summary>
        public LegacyUIRawImage[] CreateScrollArrows(Transform transform, bool isVertical)
        {
            var arrows = new LegacyUIRawImage[2];
            // The common texture resource is looked up once and shared by both arrows.
            var res = UIResource.getResource(UIPreset.GetCommonTexture());
            for (var i = 0; i < arrows.Length; ++i)
            {
                var image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, this);
                arrows[i] = image;
                image.SetParent(transform);
                image.SetImage(res);
                image.SetUVPixel(496, 16, 16, 8);
                image.SetSize(16, 8);
                image.SetActive(false);
            }

            // Vertical leaves arrow 0 unrotated and turns arrow 1 by 180 degrees; horizontal turns
            // arrow 0 by 90 and arrow 1 by 270.
            if (isVertical)
            {
                arrows[1].SetRotation(180.0f);
            }
            else
            {
                arrows[0].SetRotation(90.0f);
                arrows[1].SetRotation(270.0f);
            }
            return arrows;
        }
    }

    /// <summary>
    /// Each prefab field here feeds exactly one Create method; a field left null makes
    /// GameObject.Instantiate throw when its method is called.
    /// </summary>
    public class LegacyUICreatorResources
    {
        public GameObject prefabRawImage;
        public GameObject prefabClipRectRawImage;
        public GameObject prefabNinePatchRawImage;
        public GameObject prefabNinePatchClipRectRawImage;
        public GameObject prefabNumberRawImage;
        public GameObject prefabNumberClipRectRawImage;
        public GameObject prefabTileRawImage;
        public GameObject prefabText;
        public GameObject prefabRubyText;
        public GameObject prefabClipRectText;
        public GameObject prefabButton;
        public GameObject prefabDragButton;
        public GameObject prefabRawImageButton;
        public GameObject prefabTableView;
        public GameObject prefabRawiImageSlider;
    }
}
