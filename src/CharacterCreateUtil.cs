/*
 * Static helpers for the character creation screen that lay out its legacy UI windows, build part
 * tables from a resource loader, assemble a CharacterCreateModel from a HumanAvatarData record,
 * and move appearance values between avatar records and the live model. The animation and
 * part-list builders share one ref resource cursor and each reads consecutive loader slots, so the
 * order in which a caller chains them decides which slots each list receives. Randomising reloads
 * come in tiers. CreatePresetReloadAvatarData snapshots the model and marks face and hair for
 * re-picking with -1. One of the PresetReloadForRandomReloadCount methods then shifts every value
 * around that snapshot by a random amount that shrinks from tier to tier, clamping each result to
 * the bounds of the matching menu slider. The restore, store and copy methods read or write the
 * same field set in either direction, and CopyAvatarData also turns master ids into list
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Briletro
{
    /// <summary>
    /// キャラクター作成シーンで使うUIを生成したりするクラス群
    /// </summary>
    public class CharacterCreateUtil
    {
        /// <summary>
        /// Puts a LegacyUIFade on a new raw image from uiCreator, parents it under parent, starts
        /// it as opaque black and gives it a box collider through AddBoxCollider. The returned fade
        /// is the only handle the caller gets to the overlay.
        /// </summary>
        public static LegacyUIFade CreateFade(Transform parent, LegacyUICreator uiCreator)
        {
            // The component goes on the raw image's own GameObject, so the fade and the image
            // share one object and one transform.
            LegacyUIFade fade = uiCreator.CreateRawImage().gameObject.AddComponent<LegacyUIFade>();
            // Passing false for worldPositionStays keeps the image's local position, rotation and
            // scale as created instead of recomputing them to preserve its world pose under the
            // new parent.
            fade.transform.SetParent(parent, false);
            // Alpha 1.0 makes the overlay fully opaque from the first frame, so whatever lies
            // beneath it is covered until the fade colour is changed.
            fade.SetCurrentColor(new Color(0, 0, 0, 1.0f));
            fade.AddBoxCollider();

            return fade;
        }


        /// <summary>
        /// Centres the window, hands it the pad-move callback, then anchors every button to the
        /// bottom edge. Button 0 is anchored bottom-left at x = +180. Every later button is
        /// anchored bottom-right, and the offset's sign flips once on each later pass. With two
        /// buttons this gives +180 from the left edge and -180 from the right edge, so both sit
        /// inset from their sides by the same amount. All buttons share the click callback and
        /// carry their array index as view tag.
        /// </summary>
        public static void InitSideButtons(LegacyUICharacterCreateSideButtons window, LegacyUICharacterCreateSideButtons.PadMoveCallback padMove, LegacyUIControl.PointerUpInsideCallback click)
        {
            window.SetAnchor(RectTransformAnchor.Center);
            window.padMove = padMove;


            // The offset and the anchor are carried across iterations and changed in place, so
            // each button's position depends on how many flips came before it.
            float offset = 180;
            RectTransformAnchor anchor = RectTransformAnchor.Left;

            for (int i = 0; i < window.buttons.Length; i++)
            {
                LegacyUIButton button = window.buttons[i];

                // The sign flip runs once per later button rather than being derived from the
                // index. Traced: i=1 gives -180, i=2 gives +180 and i=3 gives -180, all anchored
                // right.
                if (i != 0)
                {
                    anchor = RectTransformAnchor.Right;
                    offset *= -1;
                }

                // Bottom is combined with the left or right anchor, so every button sits on the
                // window's bottom edge and only the horizontal side changes.
                button.SetAnchor(RectTransformAnchor.Bottom | anchor);
                button.SetPosition(new Vector2(offset, 0));
                button.pointerUpInside = click;
                // The tag equals the array index, which lets the single shared click callback tell
                // which side button was released.
                button.SetViewTag(i);

                
            }
        }



        /// <summary>
        /// スライダーを初期化
        /// </summary>
        public static void InitSliders(LegacyUICharacterCreateSliders window, 
            float min,
            float max,
            LegacyUISlider.ValueChangedCallback changedCallBack,
            LegacyUIControl.PointerUpInsideCallback exchangeCallBack,
            LegacyUIControl.PointerUpInsideCallback restoreCallBack)
        {
            // Anchors the window to top and bottom at a fixed 496 by 384, then configures each row
            // slider and stacks the rows downward from the top edge, 24 units in for the first row
            // and 96 units apart after that.
            window.SetAnchor(RectTransformAnchor.Top | RectTransformAnchor.Bottom);
            window.SetSize(new Vector2(496, 384));

            for (int i = 0; i < window.sliders.Length; i++)
            {
                LegacyUICharacterCreateSlider slider = window.sliders[i];
                // Each row wraps an inner LegacyUISlider. The row is positioned, while the inner
                // slider receives the value settings and the callback.
                LegacyUISlider valueSlider = slider.slider;

                slider.SetAnchor(RectTransformAnchor.Top);

                // Step 1 keeps the slider on whole units within min..max. The starting value is 0
                // whatever min and max are.
                valueSlider.SetStep(1);
                valueSlider.SetRange(min, max);
                valueSlider.SetValue(0);
                // Every row shares changedCallBack, and the view tag set next is what tells the
                // callback which row moved.
                valueSlider.valueChanged = changedCallBack;
                valueSlider.SetViewTag(i);
                // The y offset is negative because rows grow downward from the top anchor: i=0
                // gives -24, i=1 gives -120 and i=2 gives -216.
                slider.SetPosition(new Vector2(0, -(24 + i * 96)));
            }
        }





        /// <summary>
        /// Sets up a vertically scrolling grid of three columns in a 360 by 420 area with 24-unit
        /// margins. Buttons whose index is max or more are deactivated, so max is the number of
        /// entries left visible. For example, with nine buttons and max 5, indices 5 to 8 are
        /// hidden. A max at or above the button count hides none, and a max of 0 or less hides all
        /// of them.
        /// </summary>
        public static void InitButtons(LegacyUIScrollButtons window, int max, LegacyUIScrollView.PointerUpInsideCallback clickCallback, LegacyUIScrollView.PadMoveCallback PadMoveCallback)
        {
            window.SetAnchor(RectTransformAnchor.Top | RectTransformAnchor.Bottom);

            // The same size is used for the window and for the scroll view, so the scrolling area
            // fills the window.
            var size = new Vector2(360, 420);

            window.SetSize(size);
            window.SetMargin(24, 24);
            window.SetColumn(3);

            for (int i = 0; i < window.buttons.Length; i++)
            {
                LegacyUIButton button = window.buttons[i];

                // The index tag is set on every button, including hidden ones, so the tag of a
                // visible button matches its position in the list.
                button.SetViewTag(i);

                // Deactivated buttons stay in the array and keep their tags. Only their
                // GameObjects are switched off.
                if (i >= max)
                {
                    button.gameObject.SetActive(false);
                }
            }

            // InitList and NeedLayout run after the column count, margins, scroll direction and
            // scroll size are set, so the list is built against the final values. The pad-move
            // callback is attached last.
            window.pointerUpInside = clickCallback;
            window.SetScrollDirection(LegacyUIScrollView.ScrollDirection.Vertical);
            window.SetScrollViewSize(size);
            window.InitList();
            window.NeedLayout();
            window.padMove = PadMoveCallback;
        }






        /// <summary>
        /// Reads one loader resource per animation name, starting at resStart, and returns their
        /// objects in name order. Only the length of animationNames is used. resStart is left one
        /// past the last slot read. For example, four names starting at slot 10 read slots 10 to 13
        /// and leave resStart at 14. An empty name array returns an empty array and leaves resStart
        /// unchanged.
        /// </summary>
        public static Object[] CreateAnimationList(string[] animationNames, ref int resStart, CharacterCreateResourceLoader resources)
        {
            Object[] anims = new Object[animationNames.Length];


            for (int i = 0; i < anims.Length; i++)
            {
                // The post-increment reads the current slot and then advances the shared cursor.
                // The caller sees the advance because the cursor is passed by ref.
                anims[i] = resources.GetResource(resStart++).GetResource();
            }

            return anims;
        }


        /// <summary>
        /// Builds one parts entry per top id, each taking three consecutive loader slots in the
        /// fixed order mesh, texture, utility texture. For example, two tops starting at slot 20
        /// read slots 20 to 22 for the first and 23 to 25 for the second, leaving resStart at 26.
        /// The loader must hold each top's three assets in that order.
        /// </summary>
        public static CharacterCreatePartsData[] CreateTopPartsList(int[] tops, ref int resStart, CharacterCreateResourceLoader resources)
        {

            CharacterCreatePartsData[] tdatas = new CharacterCreatePartsData[tops.Length];


            for (int i = 0; i < tdatas.Length; i++)
            {
                CharacterCreatePartsData tdata = new CharacterCreatePartsData();

                // The three reads happen in statement order, so reordering these lines would put
                // the wrong asset into each field for every entry.
                tdata.meshObj = resources.GetResource(resStart++).GetResource();
                tdata.texture = resources.GetResource(resStart++).GetResource();
                tdata.utilityTexture = resources.GetResource(resStart++).GetResource();
                // The master id comes from the input array, not from the loader, so entry i of the
                // result matches tops[i].
                tdata.mstId = tops[i];

                tdatas[i] = tdata;
            }

            return tdatas;
        }




        /// <summary>
        /// Same layout as the top list, three slots per bottom in mesh, texture, utility texture
        /// order. When the caller passes the same cursor used for tops, the bottoms' slots are read
        /// immediately after the last top slot.
        /// </summary>
        public static CharacterCreatePartsData[] CreateBottomPartsList(int[] bottoms, ref int resStart, CharacterCreateResourceLoader resources)
        {

            CharacterCreatePartsData[] bdatas = new CharacterCreatePartsData[bottoms.Length];


            for (int i = 0; i < bdatas.Length; i++)
            {
                CharacterCreatePartsData bdata = new CharacterCreatePartsData();

                bdata.meshObj = resources.GetResource(resStart++).GetResource();
                bdata.texture = resources.GetResource(resStart++).GetResource();
                bdata.utilityTexture = resources.GetResource(resStart++).GetResource();
                // The result index matches the input index, so bottoms[i] and entry i describe the
                // same part.
                bdata.mstId = bottoms[i];

                bdatas[i] = bdata;
            }

            return bdatas;
        }






        /// <summary>
        /// Same three-slot layout per face. The count comes from faces.Count and each entry's
        /// master id comes from that face's faceId. An empty list returns an empty array without
        /// touching the cursor.
        /// </summary>
        public static CharacterCreatePartsData[] CreateFacePartsList(List<FaceData> faces, ref int resStart, CharacterCreateResourceLoader resources)
        {

            CharacterCreatePartsData[] fdatas = new CharacterCreatePartsData[faces.Count];


            for (int i = 0; i < fdatas.Length; i++)
            {
                CharacterCreatePartsData fdata = new CharacterCreatePartsData();

                fdata.meshObj = resources.GetResource(resStart++).GetResource();
                fdata.texture = resources.GetResource(resStart++).GetResource();
                fdata.utilityTexture = resources.GetResource(resStart++).GetResource();
                // Only faceId is taken from FaceData. Nothing else from the face record reaches
                // the parts entry.
                fdata.mstId = faces[i].faceId;

                fdatas[i] = fdata;
            }

            return fdatas;
        }


        /// <summary>
        /// Builds one entry per hair record, but a record with hairId 0 reads no loader slots and
        /// stays a freshly constructed CharacterCreatePartsData with no assets or master id
        /// assigned. Example: ids [0, 5, 7] starting at slot 30 give entry 0 no reads, entry 1
        /// slots 30 to 32 and entry 2 slots 33 to 35, leaving resStart at 36. The result length
        /// still equals hairs.Count, so its positions line up with the list.
        /// </summary>
        public static CharacterCreatePartsData[] CreateHairPartsList(List<HairData> hairs, ref int resStart, CharacterCreateResourceLoader resources)
        {

            CharacterCreatePartsData[] hdatas = new CharacterCreatePartsData[hairs.Count];

            for (int i = 0; i < hdatas.Length; i++)
            {
                int hairId = hairs[i].hairId;
                CharacterCreatePartsData hdata = new CharacterCreatePartsData();

                // Slots are consumed only for nonzero ids. The loader's layout must skip id 0 in
                // the same way, or every later hair entry would read shifted slots.
                if (hairId != 0)
                {
                    hdata.meshObj = resources.GetResource(resStart++).GetResource();
                    hdata.texture = resources.GetResource(resStart++).GetResource();
                    hdata.utilityTexture = resources.GetResource(resStart++).GetResource();
                    hdata.mstId = hairId;
                }

                hdatas[i] = hdata;
            }

            return hdatas;
        }















        /// <summary>
        /// キャラクターを作成する
        /// </summary>
        public static CharacterCreateModel CreateChara(
            ref CharaCreateParam param,
            MasterDatas masterDatas)
        {
            

            // Builds the character in a fixed sequence. First come the gender skeleton with a
            // reset transform, the ModelObject with its animations, and the CharacterCreateModel
            // wrapping both. The part lists and master data are copied into the model before any
            // part or colour setter runs. Then the body shape, per-part adjustments and face
            // parameters are applied on HumanCustom, followed by ApplyMeshParameter, a collider
            // and hidden visibility.
            HumanAvatarData avatarData = param.avatarData;
            // The skeleton is chosen by the avatar's gender. The same gender later selects the
            // bone data, so both come from one value.
            GameObject gameObject = GlobalData.CreatePlayerSkeleton(avatarData.gender);
            Transform trans = gameObject.transform;
            // Resetting the local transform places the skeleton at its parent's origin, unrotated
            // and at unit scale, whatever the created object held.
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;



            var modelObj = gameObject.AddComponent<ModelObject>();
            // The ModelObject is created as a human model before its animation component is
            // requested on the next line.
            modelObj.Create(ModelType.Human);

            var animation = modelObj.GetAnimation();
            // Null entries in param.animations are skipped. Each remaining clip is registered
            // under its own clip name.
            foreach(AnimationClip clip in param.animations)
            {
                if(clip != null)
                {
                    var name = clip.name;
                    animation.AddClip(name, clip);
                }
            }
            // Playback starts on the first animation group, so param.animationGroup needs at least
            // one entry or this index fails.
            animation.PlayAnimGroup(param.animationGroup[0]);




            CharacterCreateModel model = new CharacterCreateModel();
            // model.custom is read only after Init has received the GameObject and ModelObject.
            model.Init(gameObject, modelObj);





            HumanCustom custom = model.custom;


            // The groups and names are handed to the model as the same references held by param,
            // not copied element by element.
            model.animationGroups = param.animationGroup;
            model.animationNames = param.animationNames;
            

          


            // These lists and master data are stored before SetFace and the other part setters are
            // called below.
            model.faces = param.faces;
            model.hairs = param.hairs;
            model.frontHairs = param.frontHairs;
            model.backHairs = param.backHairs;
            model.addHairs = param.addHairs;
            model.tops = param.tops;
            model.bottoms = param.bottoms;
            model.masterDatas = masterDatas;



            // Ids from the avatar record are passed straight to the model's part setters, along
            // with the top and bottom ids.
            model.SetFace(avatarData.faceId);

            model.SetHair(avatarData.hairId);
            model.SetFrontHair(avatarData.frontHairId);
            model.SetBackHair(avatarData.backHairId);
            model.SetAddHair(avatarData.addHairId);
            model.SetTop(avatarData.topId);
            model.SetBottom(avatarData.bottomId);

            model.SetHairColor(avatarData.hairColor);
            // Only element 0 of each hair layer's sub-colour array is applied. Any further
            // elements are not read here.
            model.SetHairSubColor(avatarData.hairSubColors[0]);
            model.SetHairShadeAddColor(avatarData.hairShadeAddColor);

            model.SetFrontHairColor(avatarData.frontHairColor);
            model.SetFrontHairSubColor(avatarData.frontHairSubColors[0]);
            model.SetFrontHairShadeAddColor(avatarData.frontHairShadeAddColor);

            model.SetBackHairColor(avatarData.backHairColor);
            model.SetBackHairSubColor(avatarData.backHairSubColors[0]);
            model.SetBackHairShadeAddColor(avatarData.backHairShadeAddColor);

            model.SetAddHairColor(avatarData.addHairColor);
            model.SetAddHairSubColor(avatarData.addHairSubColors[0]);
            model.SetAddHairShadeAddColor(avatarData.addHairShadeAddColor);

            // Left and right eye colours are applied separately here, unlike the random reloads,
            // which copy one colour to both eyes.
            model.SetLeftEyeColor(avatarData.leftEyeColor);
            model.SetRightEyeColor(avatarData.rightEyeColor);
            model.SetEyebrowColor(avatarData.eyebrowColor);
            model.SetSkinColor(avatarData.skinColor);






            // ボーンタイプをセットし、作成の初期値としての形状をセットする
            custom.SetBoneData(GlobalData.GetBoneData(avatarData.gender));
            // Age, weight and height are applied in a single call, so all three take effect
            // together.
            custom.SetShape(avatarData.age, avatarData.weight, avatarData.height);




            // These loops run to the avatar record's array lengths, so each hair module receives
            // exactly as many adjustment indices as the record holds.
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, avatarData.hairAdjusts[i]);
            }


            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                custom.frontHairModule.SetFrontHairAdjust(i, avatarData.frontHairAdjusts[i]);
            }


            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                custom.backHairModule.SetBackHairAdjust(i, avatarData.backHairAdjusts[i]);
            }


            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                custom.addHairModule.SetAddHairAdjust(i, avatarData.addHairAdjusts[i]);
            }


            // Breast size goes to the top module, while muscle mass is set on HumanCustom itself.
            custom.topModule.SetBreastSize(avatarData.breastSize);
            custom.SetMuscleMass(avatarData.muscleMass);


            custom.faceModule.SetNoseSize(avatarData.noseSize);
            custom.faceModule.SetNosePosition(avatarData.nosePosition);
            // Nose shapes, like eyebrow shapes below, are passed by index, with the count taken
            // from the avatar record.
            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, avatarData.noseShapes[i]);
            }

            custom.faceModule.SetMouthWidthSize(avatarData.mouthWidthSize);
            custom.faceModule.SetMouthPosition(avatarData.mouthPosition);

            custom.faceModule.SetEyeHeightSize(avatarData.eyeHeightSize);
            custom.faceModule.SetEyeWidthSize(avatarData.eyeWidthSize);
            custom.faceModule.SetEyeDistance(avatarData.eyeDistance);
            custom.faceModule.SetEyeHeight(avatarData.eyeHeight);
            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, avatarData.eyebrowShapes[i]);
            }


            // Called after every shape, adjustment and face value above has been set, so the mesh
            // is built from the final values.
            model.ApplyMeshParameter();





            // The collider is added after ApplyMeshParameter, so the hips height it reads comes
            // from the applied shape.
            BoxCollider boxCol = gameObject.AddComponent<BoxCollider>();

            // Centred on the hips' y value with x and z at zero. The box is 0.3 wide, 1.2 tall and
            // 0.3 deep.
            boxCol.center = new Vector3(0, modelObj.GetHipsPosition().y, 0);
            boxCol.size = new Vector3(0.3f, 1.2f, 0.3f);


            // The model is returned hidden and stays invisible until a caller calls SetVisible
            // with true.
            model.SetVisible(false);


            return model;
        }



        
        /// <summary>
        /// Fills avatarData with the model's current colours, body shape and face values, but sets
        /// the face, hair and three split hair ids to -1. It then restores each of those ids
        /// wherever the model's current part equals that part in some logged selection. The random
        /// reload methods treat a face or hair id of -1 as a request to pick a new random one, so
        /// parts that came from a logged preset survive the reload and the others are re-rolled.
        /// Top and bottom ids are not written.
        /// </summary>
        public static void CreatePresetReloadAvatarData(
            CharacterCreatePresetReloadData presetReloadData,
            CharacterCreateModel model,
            HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;



            // Every part id starts as -1, and the history loop below is the only place that can
            // put a real value back.
            avatarData.faceId = -1;
            avatarData.hairId = -1;
            avatarData.hairColor = model.GetHairColor();
            // Only sub colour 0 of each layer is refreshed. Other elements keep whatever
            // avatarData already held.
            avatarData.hairSubColors[0] = model.GetHairSubColor();
            avatarData.hairShadeAddColor = model.GetHairShadeAddColor();


            avatarData.frontHairId = -1;
            avatarData.frontHairColor = model.GetFrontHairColor();
            avatarData.frontHairSubColors[0] = model.GetFrontHairSubColor();
            avatarData.frontHairShadeAddColor = model.GetFrontHairShadeAddColor();


            avatarData.backHairId = -1;
            avatarData.backHairColor = model.GetBackHairColor();
            avatarData.backHairSubColors[0] = model.GetBackHairSubColor();
            avatarData.backHairShadeAddColor = model.GetBackHairShadeAddColor();


            avatarData.addHairId = -1;
            avatarData.addHairColor = model.GetAddHairColor();
            avatarData.addHairSubColors[0] = model.GetAddHairSubColor();
            avatarData.addHairShadeAddColor = model.GetAddHairShadeAddColor();


            avatarData.leftEyeColor = model.GetLeftEyeColor();
            avatarData.rightEyeColor = model.GetRightEyeColor();
            avatarData.eyebrowColor = model.GetEyebrowColor();
            avatarData.skinColor = model.GetSkinColor();


            // Body and face values come from HumanCustom and its modules. The colours above come
            // from the model's own getters.
            avatarData.age = custom.GetAge();
            avatarData.weight = custom.GetWeight();
            avatarData.height = custom.GetHeight();
            // The loops are bounded by avatarData's array lengths, so those arrays set how many
            // indices are read back from each module.
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                avatarData.hairAdjusts[i] = custom.hairModule.GetHairAdjust(i);
            }
            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                avatarData.frontHairAdjusts[i] = custom.frontHairModule.GetFrontHairAdjust(i);
            }
            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                avatarData.backHairAdjusts[i] = custom.backHairModule.GetBackHairAdjust(i);
            }
            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                avatarData.addHairAdjusts[i] = custom.addHairModule.GetAddHairAdjust(i);
            }

            avatarData.breastSize = custom.topModule.GetBreastSize();
            avatarData.muscleMass = custom.GetMuscleMass();

            avatarData.noseSize = custom.faceModule.GetNoseSize();
            avatarData.nosePosition = custom.faceModule.GetNosePosition();
            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                avatarData.noseShapes[i] = custom.faceModule.GetNoseShape(i);
            }
            avatarData.mouthWidthSize = custom.faceModule.GetMouthWidthSize();
            avatarData.mouthPosition = custom.faceModule.GetMouthPosition();
            avatarData.eyeHeightSize = custom.faceModule.GetEyeHeightSize();
            avatarData.eyeWidthSize = custom.faceModule.GetEyeWidthSize();
            avatarData.eyeDistance = custom.faceModule.GetEyeDistance();
            avatarData.eyeHeight = custom.faceModule.GetEyeHeight();
            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                avatarData.eyebrowShapes[i] = custom.faceModule.GetEyebrowShape(i);
            }



            // 履歴データから特定の部位の指定を行う
            for (int i = 0; i < presetReloadData.GetCount(); i++)
            {
                // GetLastLog is indexed from 0 to GetCount() minus 1, and each log is examined
                // independently.
                CharacterCreatePresetLog preset = presetReloadData.GetLastLog(i);
                int selected = preset.selectedIndex;

                // A log whose selectedIndex is -1 has no chosen entry and contributes nothing.
                if (selected == -1)
                    continue;


                // selectedIndex picks which of the log's avatar records is compared against the
                // model.
                HumanAvatarData data = preset.avatarDatas[selected];
                // A match only ever writes back the id the model already has. So when several logs
                // match the same part, the result is the same, and face and hair can each be kept
                // because of different logs.
                if (model.GetFace() == data.faceId)
                    avatarData.faceId = data.faceId;

                if (model.GetHair() == data.hairId)
                    avatarData.hairId = data.hairId;

                if (model.GetFrontHair() == data.frontHairId)
                    avatarData.frontHairId = data.frontHairId;

                if (model.GetBackHair() == data.backHairId)
                    avatarData.backHairId = data.backHairId;

                if (model.GetAddHair() == data.addHairId)
                    avatarData.addHairId = data.addHairId;
            }
        }


        /// <summary>
        /// Records the model's current state into avatarData with real part ids. The fields and
        /// sources match CreatePresetReloadAvatarData, except that face and hair ids are kept
        /// instead of set to -1. Top and bottom ids are not written.
        /// </summary>
        public static void StorePresetLogAvatarData(CharacterCreateModel model, HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;



            // The ids are read from the model's getters. After this call avatarData holds whatever
            // values those getters return.
            avatarData.faceId = model.GetFace();

            avatarData.hairId = model.GetHair();
            avatarData.hairColor = model.GetHairColor();
            // As elsewhere, only element 0 of each sub-colour array is overwritten.
            avatarData.hairSubColors[0] = model.GetHairSubColor();
            avatarData.hairShadeAddColor = model.GetHairShadeAddColor();


            avatarData.frontHairId = model.GetFrontHair();
            avatarData.frontHairColor = model.GetFrontHairColor();
            avatarData.frontHairSubColors[0] = model.GetFrontHairSubColor();
            avatarData.frontHairShadeAddColor = model.GetFrontHairShadeAddColor();


            avatarData.backHairId = model.GetBackHair();
            avatarData.backHairColor = model.GetBackHairColor();
            avatarData.backHairSubColors[0] = model.GetBackHairSubColor();
            avatarData.backHairShadeAddColor = model.GetBackHairShadeAddColor();


            avatarData.addHairId = model.GetAddHair();
            avatarData.addHairColor = model.GetAddHairColor();
            avatarData.addHairSubColors[0] = model.GetAddHairSubColor();
            avatarData.addHairShadeAddColor = model.GetAddHairShadeAddColor();


            avatarData.leftEyeColor = model.GetLeftEyeColor();
            avatarData.rightEyeColor = model.GetRightEyeColor();
            avatarData.eyebrowColor = model.GetEyebrowColor();
            avatarData.skinColor = model.GetSkinColor();


            // The shape and face values are read from HumanCustom in the same order as in
            // CreatePresetReloadAvatarData.
            avatarData.age = custom.GetAge();
            avatarData.weight = custom.GetWeight();
            avatarData.height = custom.GetHeight();
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                avatarData.hairAdjusts[i] = custom.hairModule.GetHairAdjust(i);
            }
            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                avatarData.frontHairAdjusts[i] = custom.frontHairModule.GetFrontHairAdjust(i);
            }
            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                avatarData.backHairAdjusts[i] = custom.backHairModule.GetBackHairAdjust(i);
            }
            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                avatarData.addHairAdjusts[i] = custom.addHairModule.GetAddHairAdjust(i);
            }

            avatarData.breastSize = custom.topModule.GetBreastSize();
            avatarData.muscleMass = custom.GetMuscleMass();

            avatarData.noseSize = custom.faceModule.GetNoseSize();
            avatarData.nosePosition = custom.faceModule.GetNosePosition();
            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                avatarData.noseShapes[i] = custom.faceModule.GetNoseShape(i);
            }
            avatarData.mouthWidthSize = custom.faceModule.GetMouthWidthSize();
            avatarData.mouthPosition = custom.faceModule.GetMouthPosition();
            avatarData.eyeHeightSize = custom.faceModule.GetEyeHeightSize();
            avatarData.eyeWidthSize = custom.faceModule.GetEyeWidthSize();
            avatarData.eyeDistance = custom.faceModule.GetEyeDistance();
            avatarData.eyeHeight = custom.faceModule.GetEyeHeight();
            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                avatarData.eyebrowShapes[i] = custom.faceModule.GetEyebrowShape(i);
            }
            
        }


        







        /// <summary>
        /// The widest random reload tier. Starting from avatarData, it keeps or re-picks face and
        /// hair, then shifts each colour channel and slider value by a random integer and clamps
        /// the result to the bounds of the matching menu slider. Hair, hair sub and shade-add
        /// colours move by up to 15 in hue and 30 in the other channels. Eye and eyebrow colours
        /// use the same widths. Skin moves by up to 10 in hue and 20 in the others. Age, weight,
        /// height and every body and face slider move by up to 40.
        /// </summary>
        public static void PresetReloadForRandomReloadCount0(
            CharacterCreateMenuUI menuUI,
            CharacterCreateModel model,
            HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;


         

            // A face id of -1, as written by CreatePresetReloadAvatarData, means pick again. Any
            // other value is used unchanged.
            int faceId = avatarData.faceId;


            if (faceId == -1)
            {
                do
                {
                    // Int Random.Range excludes its upper bound, so the draw lies in
                    // 0..faces.Length-1. The loop repeats until the draw differs from the model's
                    // current face.
                    faceId = Random.Range(0, model.faces.Length);
                }
                while (model.GetFace() == faceId);
            }

            model.SetFace(faceId);



            int hairId = avatarData.hairId;

            if (hairId == -1)
            {
                do
                {
                    // Hair is re-picked the same way from 0..hairs.Length-1, excluding the current
                    // hair.
                    hairId = Random.Range(0, model.hairs.Length);
                }
                while (model.GetHair() == hairId);
            }

            // After the main hair is set, the three split hair layers are set to -1, and their
            // adjustments are zeroed further down.
            model.SetHair(hairId);
            model.SetFrontHair(-1);
            model.SetBackHair(-1);
            model.SetAddHair(-1);


            
            
            // The colour sliders supply only bounds here. Slider 0 bounds hue, 1 and 2 the next
            // two HSV channels, and 3 the alpha.
            LegacyUICharacterCreateSlider[] hairColorSliders = menuUI._hairColorWindow.sliders;
            



            Color color = avatarData.hairColor;
            Color hsv;

            // GetHSV fills hsv from the stored colour. Below, each channel is multiplied by 360
            // into slider units, shifted, clamped and divided back.
            ColorExtension.GetHSV(ref color, out hsv);


            // Hue example: 0.5 becomes 180. A draw of +12 gives 192, which stays 192 if it lies
            // within slider 0's range, and becomes 192/360 ≈ 0.533. The upper bound is written as
            // 15 + 1 because int Random.Range excludes it, so the shift can reach +15.
            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-15, 15 + 1), hairColorSliders[0].slider.GetMin(), hairColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-30, 30 + 1), hairColorSliders[1].slider.GetMin(), hairColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-30, 30 + 1), hairColorSliders[2].slider.GetMin(), hairColorSliders[2].slider.GetMax()) / 360.0f;
            // Alpha is read from the original colour's a channel, not from hsv, scaled by 360 like
            // the other channels, and clamped to slider 3's range.
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-30, 30 + 1), hairColorSliders[3].slider.GetMin(), hairColorSliders[3].slider.GetMax()) / 360.0f;




            // SetHSV rebuilds the colour from the three channels only, which is why alpha is put
            // back on the next line.
            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            // One colour goes to all four hair layers, so the layers match even if their stored
            // colours differed.
            model.SetHairColor(color);
            model.SetFrontHairColor(color);
            model.SetBackHairColor(color);
            model.SetAddHairColor(color);



            LegacyUICharacterCreateSlider[] hairSubColorSliders = menuUI._hairSubColorWindow.sliders;


            // Only sub colour 0 serves as the base for the new sub colour, which is again applied
            // to all four layers.
            color = avatarData.hairSubColors[0];
            ColorExtension.GetHSV(ref color, out hsv);

            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-15, 15 + 1), hairSubColorSliders[0].slider.GetMin(), hairSubColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-30, 30 + 1), hairSubColorSliders[1].slider.GetMin(), hairSubColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-30, 30 + 1), hairSubColorSliders[2].slider.GetMin(), hairSubColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-30, 30 + 1), hairSubColorSliders[3].slider.GetMin(), hairSubColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairSubColor(color);
            model.SetFrontHairSubColor(color);
            model.SetBackHairSubColor(color);
            model.SetAddHairSubColor(color);




            LegacyUICharacterCreateSlider[] hairShadeAddColorSliders = menuUI._hairShadeAddColorWindow.sliders;
            color = avatarData.hairShadeAddColor;
            ColorExtension.GetHSV(ref color, out hsv);


            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-15, 15 + 1), hairShadeAddColorSliders[0].slider.GetMin(), hairShadeAddColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-30, 30 + 1), hairShadeAddColorSliders[1].slider.GetMin(), hairShadeAddColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-30, 30 + 1), hairShadeAddColorSliders[2].slider.GetMin(), hairShadeAddColorSliders[2].slider.GetMax()) / 360.0f;
            // The shade-add colour keeps its stored alpha unchanged. Only its three HSV channels
            // are shifted.
            hsv.a = color.a;


            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairShadeAddColor(color);
            model.SetFrontHairShadeAddColor(color);
            model.SetBackHairShadeAddColor(color);
            model.SetAddHairShadeAddColor(color);



            LegacyUICharacterCreateSlider[] leftEyeSliders = menuUI._leftEyeColorWindow.sliders;

            color = avatarData.leftEyeColor;
            ColorExtension.GetHSV(ref color, out hsv);

            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-15, 15 + 1), leftEyeSliders[0].slider.GetMin(), leftEyeSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-30, 30 + 1), leftEyeSliders[1].slider.GetMin(), leftEyeSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-30, 30 + 1), leftEyeSliders[2].slider.GetMin(), leftEyeSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-30, 30 + 1), leftEyeSliders[3].slider.GetMin(), leftEyeSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            // The left eye colour is the only base, and its result is applied to both eyes, so the
            // stored right eye colour is ignored.
            model.SetLeftEyeColor(color);
            model.SetRightEyeColor(color);





            LegacyUICharacterCreateSlider[] eyebrowColorSliders = menuUI._eyebrowColorWindow.sliders;

            color = avatarData.eyebrowColor;
            ColorExtension.GetHSV(ref color, out hsv);


            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-15, 15 + 1), eyebrowColorSliders[0].slider.GetMin(), eyebrowColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-30, 30 + 1), eyebrowColorSliders[1].slider.GetMin(), eyebrowColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-30, 30 + 1), eyebrowColorSliders[2].slider.GetMin(), eyebrowColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-30, 30 + 1), eyebrowColorSliders[3].slider.GetMin(), eyebrowColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetEyebrowColor(color);




            LegacyUICharacterCreateSlider[] skinColorSliders = menuUI._skinColorWindow.sliders;


            color = avatarData.skinColor;
            ColorExtension.GetHSV(ref color, out hsv);

            // Skin uses a narrower shift than the other colours: ±10 on hue and ±20 on the other
            // channels.
            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-10, 10 + 1), skinColorSliders[0].slider.GetMin(), skinColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-20, 20 + 1), skinColorSliders[1].slider.GetMin(), skinColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-20, 20 + 1), skinColorSliders[2].slider.GetMin(), skinColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-20, 20 + 1), skinColorSliders[3].slider.GetMin(), skinColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetSkinColor(color);





            // Body shape moves by up to ±40 before clamping. Age is clamped to the age slider.
            // Weight and height are clamped to the x and y bounds of the two-axis shape slider,
            // and all three are truncated to int. Example: age 30 with a draw of -35 gives -5,
            // which is then raised to the age slider's minimum.
            int age = (int)Mathf.Clamp(avatarData.age + Random.Range(-40, 40 + 1), menuUI._ageWindow.slider.GetMin(), menuUI._ageWindow.slider.GetMax());
            int weight = (int)Mathf.Clamp(avatarData.weight + Random.Range(-40, 40 + 1), menuUI._shapeWindow.slider.GetMin().x, menuUI._shapeWindow.slider.GetMax().x);
            int height = (int)Mathf.Clamp(avatarData.height + Random.Range(-40, 40 + 1), menuUI._shapeWindow.slider.GetMin().y, menuUI._shapeWindow.slider.GetMax().y);
            custom.SetShape(age, weight, height);



            // The loop runs to the slider count, so avatarData.hairAdjusts must hold at least that
            // many entries. The split hair layers' adjustments are zeroed at the same indices, in
            // line with those layers having been set to -1 above.
            for (int i = 0; i < menuUI._hairAdjustWindow.sliders.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, (int)Mathf.Clamp(avatarData.hairAdjusts[i] + Random.Range(-40, 40 + 1), menuUI._hairAdjustWindow.sliders[i].slider.GetMin(), menuUI._hairAdjustWindow.sliders[i].slider.GetMax()));
                custom.frontHairModule.SetFrontHairAdjust(i, 0);
                custom.backHairModule.SetBackHairAdjust(i, 0);
                custom.addHairModule.SetAddHairAdjust(i, 0);
            }


            // Breast size and muscle mass each use their own single-value slider's range.
            custom.topModule.SetBreastSize((int)Mathf.Clamp(avatarData.breastSize + Random.Range(-40, 40 + 1), menuUI._breastSizeWindow.slider.GetMin(), menuUI._breastSizeWindow.slider.GetMax()));
            custom.SetMuscleMass((int)Mathf.Clamp(avatarData.muscleMass + Random.Range(-40, 40 + 1), menuUI._muscleMassWindow.slider.GetMin(), menuUI._muscleMassWindow.slider.GetMax()));



                // Nose shapes are indexed by slider position, so avatarData.noseShapes must be at
                // least as long as the nose-shape slider array.
                for (int i = 0; i < menuUI._noseShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, (int)Mathf.Clamp(avatarData.noseShapes[i] + Random.Range(-40, 40 + 1), menuUI._noseShapeWindow.sliders[i].slider.GetMin(), menuUI._noseShapeWindow.sliders[i].slider.GetMax()));
            }


            // Mouth width uses mouth slider 0 and eye width uses eye-size slider 1. Eye distance
            // uses the x axis of the two-axis eye-position slider.
            custom.faceModule.SetMouthWidthSize((int)Mathf.Clamp(avatarData.mouthWidthSize + Random.Range(-40, 40 + 1), menuUI._mouthAdjustWindow.sliders[0].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeWidthSize((int)Mathf.Clamp(avatarData.eyeWidthSize + Random.Range(-40, 40 + 1), menuUI._eyeSizeWindow.sliders[1].slider.GetMin(), menuUI._eyeSizeWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeDistance((int)Mathf.Clamp(avatarData.eyeDistance + Random.Range(-40, 40 + 1), menuUI._eyePositionWindow.slider.GetMin().x, menuUI._eyePositionWindow.slider.GetMax().x));


            // Eyebrow shapes follow the same pattern as nose shapes, one shifted value per eyebrow
            // slider.
            for (int i = 0; i < menuUI._eyebrowShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, (int)Mathf.Clamp(avatarData.eyebrowShapes[i] + Random.Range(-40, 40 + 1), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMin(), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMax()));
            }


            // Nose size and position use nose sliders 0 and 1, and mouth position uses mouth
            // slider 1. Eye height size uses eye-size slider 0, and eye height uses the y axis of
            // the eye-position slider.
            custom.faceModule.SetNoseSize((int)Mathf.Clamp(avatarData.noseSize + Random.Range(-40, 40 + 1), menuUI._noseAdjustWindow.sliders[0].slider.GetMin(), menuUI._noseAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetNosePosition((int)Mathf.Clamp(avatarData.nosePosition + Random.Range(-40, 40 + 1), menuUI._noseAdjustWindow.sliders[1].slider.GetMin(), menuUI._noseAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetMouthPosition((int)Mathf.Clamp(avatarData.mouthPosition + Random.Range(-40, 40 + 1), menuUI._mouthAdjustWindow.sliders[1].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeHeightSize((int)Mathf.Clamp(avatarData.eyeHeightSize + Random.Range(-40, 40 + 1), menuUI._eyeSizeWindow.sliders[0].slider.GetMin(), menuUI._eyeSizeWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeHeight((int)Mathf.Clamp(avatarData.eyeHeight + Random.Range(-40, 40 + 1), menuUI._eyePositionWindow.slider.GetMin().y, menuUI._eyePositionWindow.slider.GetMax().y));
        }










        /// <summary>
        /// The middle reload tier. It performs the same steps as PresetReloadForRandomReloadCount0
        /// with smaller shifts. Hair, eye and eyebrow colours move by up to 10 in hue and 20 in the
        /// other channels. Skin moves by up to 7 in hue and 10 in the others. Age, weight, height
        /// and every body and face slider move by up to 10. Face and hair are still re-picked only
        /// when their id is -1.
        /// </summary>
        public static void PresetReloadForRandomReloadCount1(
            CharacterCreateMenuUI menuUI,
            CharacterCreateModel model,
            HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;




            int faceId = avatarData.faceId;


            // As in the first tier, only -1 triggers a new random face different from the current
            // one.
            if (faceId == -1)
            {
                do
                {
                    faceId = Random.Range(0, model.faces.Length);
                }
                while (model.GetFace() == faceId);
            }

            model.SetFace(faceId);



            int hairId = avatarData.hairId;

            if (hairId == -1)
            {
                do
                {
                    hairId = Random.Range(0, model.hairs.Length);
                }
                while (model.GetHair() == hairId);
            }

            // The split hair layers are again set to -1 after the main hair.
            model.SetHair(hairId);
            model.SetFrontHair(-1);
            model.SetBackHair(-1);
            model.SetAddHair(-1);



            LegacyUICharacterCreateSlider[] hairColorSliders = menuUI._hairColorWindow.sliders;


            Color color = avatarData.hairColor;
            Color hsv;

            ColorExtension.GetHSV(ref color, out hsv);


            // Example: a hue of 0.25 becomes 90. A draw of -10 gives 80, which if within slider
            // 0's range becomes 80/360 ≈ 0.222.
            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-10, 10 + 1), hairColorSliders[0].slider.GetMin(), hairColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-20, 20 + 1), hairColorSliders[1].slider.GetMin(), hairColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-20, 20 + 1), hairColorSliders[2].slider.GetMin(), hairColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-20, 20 + 1), hairColorSliders[3].slider.GetMin(), hairColorSliders[3].slider.GetMax()) / 360.0f;




            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairColor(color);
            model.SetFrontHairColor(color);
            model.SetBackHairColor(color);
            model.SetAddHairColor(color);



            LegacyUICharacterCreateSlider[] hairSubColorSliders = menuUI._hairSubColorWindow.sliders;


            color = avatarData.hairSubColors[0];
            ColorExtension.GetHSV(ref color, out hsv);

            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-10, 10 + 1), hairSubColorSliders[0].slider.GetMin(), hairSubColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-20, 20 + 1), hairSubColorSliders[1].slider.GetMin(), hairSubColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-20, 20 + 1), hairSubColorSliders[2].slider.GetMin(), hairSubColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-20, 20 + 1), hairSubColorSliders[3].slider.GetMin(), hairSubColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairSubColor(color);
            model.SetFrontHairSubColor(color);
            model.SetBackHairSubColor(color);
            model.SetAddHairSubColor(color);




            LegacyUICharacterCreateSlider[] hairShadeAddColorSliders = menuUI._hairShadeAddColorWindow.sliders;
            color = avatarData.hairShadeAddColor;
            ColorExtension.GetHSV(ref color, out hsv);


            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-10, 10 + 1), hairShadeAddColorSliders[0].slider.GetMin(), hairShadeAddColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-20, 20 + 1), hairShadeAddColorSliders[1].slider.GetMin(), hairShadeAddColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-20, 20 + 1), hairShadeAddColorSliders[2].slider.GetMin(), hairShadeAddColorSliders[2].slider.GetMax()) / 360.0f;
            // The shade-add alpha is again carried over unchanged.
            hsv.a = color.a;


            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairShadeAddColor(color);
            model.SetFrontHairShadeAddColor(color);
            model.SetBackHairShadeAddColor(color);
            model.SetAddHairShadeAddColor(color);



            LegacyUICharacterCreateSlider[] leftEyeSliders = menuUI._leftEyeColorWindow.sliders;

            color = avatarData.leftEyeColor;
            ColorExtension.GetHSV(ref color, out hsv);

            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-10, 10 + 1), leftEyeSliders[0].slider.GetMin(), leftEyeSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-20, 20 + 1), leftEyeSliders[1].slider.GetMin(), leftEyeSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-20, 20 + 1), leftEyeSliders[2].slider.GetMin(), leftEyeSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-20, 20 + 1), leftEyeSliders[3].slider.GetMin(), leftEyeSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            // Both eyes again take the shifted left eye colour.
            model.SetLeftEyeColor(color);
            model.SetRightEyeColor(color);





            LegacyUICharacterCreateSlider[] eyebrowColorSliders = menuUI._eyebrowColorWindow.sliders;
            color = avatarData.eyebrowColor;
            ColorExtension.GetHSV(ref color, out hsv);


            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-10, 10 + 1), eyebrowColorSliders[0].slider.GetMin(), eyebrowColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-20, 20 + 1), eyebrowColorSliders[1].slider.GetMin(), eyebrowColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-20, 20 + 1), eyebrowColorSliders[2].slider.GetMin(), eyebrowColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-20, 20 + 1), eyebrowColorSliders[3].slider.GetMin(), eyebrowColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetEyebrowColor(color);


            LegacyUICharacterCreateSlider[] skinColorSliders = menuUI._skinColorWindow.sliders;



            color = avatarData.skinColor;
            ColorExtension.GetHSV(ref color, out hsv);

            // Skin hue moves by at most 7 here, the smallest hue shift in this tier.
            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-7, 7 + 1), skinColorSliders[0].slider.GetMin(), skinColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-10, 10 + 1), skinColorSliders[1].slider.GetMin(), skinColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-10, 10 + 1), skinColorSliders[2].slider.GetMin(), skinColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-10, 10 + 1), skinColorSliders[3].slider.GetMin(), skinColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetSkinColor(color);






            // Example: weight 50 with a draw of +10 gives 60, which is kept if it lies inside the
            // shape slider's x bounds and is otherwise pulled to the nearer bound.
            int age = (int)Mathf.Clamp(avatarData.age + Random.Range(-10, 10 + 1), menuUI._ageWindow.slider.GetMin(), menuUI._ageWindow.slider.GetMax());
            int weight = (int)Mathf.Clamp(avatarData.weight + Random.Range(-10, 10 + 1), menuUI._shapeWindow.slider.GetMin().x, menuUI._shapeWindow.slider.GetMax().x);
            int height = (int)Mathf.Clamp(avatarData.height + Random.Range(-10, 10 + 1), menuUI._shapeWindow.slider.GetMin().y, menuUI._shapeWindow.slider.GetMax().y);
            custom.SetShape(age, weight, height);



            // The hair adjustments shift by up to ±10, and the split hair adjustments are zeroed
            // as in the first tier.
            for (int i = 0; i < menuUI._hairAdjustWindow.sliders.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, (int)Mathf.Clamp(avatarData.hairAdjusts[i] + Random.Range(-10, 10 + 1), menuUI._hairAdjustWindow.sliders[i].slider.GetMin(), menuUI._hairAdjustWindow.sliders[i].slider.GetMax()));
                custom.frontHairModule.SetFrontHairAdjust(i, 0);
                custom.backHairModule.SetBackHairAdjust(i, 0);
                custom.addHairModule.SetAddHairAdjust(i, 0);
            }


            custom.topModule.SetBreastSize((int)Mathf.Clamp(avatarData.breastSize + Random.Range(-10, 10 + 1), menuUI._breastSizeWindow.slider.GetMin(), menuUI._breastSizeWindow.slider.GetMax()));
            custom.SetMuscleMass((int)Mathf.Clamp(avatarData.muscleMass + Random.Range(-10, 10 + 1), menuUI._muscleMassWindow.slider.GetMin(), menuUI._muscleMassWindow.slider.GetMax()));



            for (int i = 0; i < menuUI._noseShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, (int)Mathf.Clamp(avatarData.noseShapes[i] + Random.Range(-10, 10 + 1), menuUI._noseShapeWindow.sliders[i].slider.GetMin(), menuUI._noseShapeWindow.sliders[i].slider.GetMax()));
            }


            custom.faceModule.SetMouthWidthSize((int)Mathf.Clamp(avatarData.mouthWidthSize + Random.Range(-10, 10 + 1), menuUI._mouthAdjustWindow.sliders[0].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeWidthSize((int)Mathf.Clamp(avatarData.eyeWidthSize + Random.Range(-10, 10 + 1), menuUI._eyeSizeWindow.sliders[1].slider.GetMin(), menuUI._eyeSizeWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeDistance((int)Mathf.Clamp(avatarData.eyeDistance + Random.Range(-10, 10 + 1), menuUI._eyePositionWindow.slider.GetMin().x, menuUI._eyePositionWindow.slider.GetMax().x));


            for (int i = 0; i < menuUI._eyebrowShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, (int)Mathf.Clamp(avatarData.eyebrowShapes[i] + Random.Range(-10, 10 + 1), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMin(), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMax()));
            }


            custom.faceModule.SetNoseSize((int)Mathf.Clamp(avatarData.noseSize + Random.Range(-10, 10 + 1), menuUI._noseAdjustWindow.sliders[0].slider.GetMin(), menuUI._noseAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetNosePosition((int)Mathf.Clamp(avatarData.nosePosition + Random.Range(-10, 10 + 1), menuUI._noseAdjustWindow.sliders[1].slider.GetMin(), menuUI._noseAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetMouthPosition((int)Mathf.Clamp(avatarData.mouthPosition + Random.Range(-10, 10 + 1), menuUI._mouthAdjustWindow.sliders[1].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeHeightSize((int)Mathf.Clamp(avatarData.eyeHeightSize + Random.Range(-10, 10 + 1), menuUI._eyeSizeWindow.sliders[0].slider.GetMin(), menuUI._eyeSizeWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeHeight((int)Mathf.Clamp(avatarData.eyeHeight + Random.Range(-10, 10 + 1), menuUI._eyePositionWindow.slider.GetMin().y, menuUI._eyePositionWindow.slider.GetMax().y));
        }












        /// <summary>
        /// The narrowest reload tier, used for any reload count other than those of the two methods
        /// above, judging by the parallel method names. Hair, eye and eyebrow colours move by up to
        /// 5 in hue and 10 in the other channels. Skin moves by up to 5 in every channel. Age,
        /// weight, height and every body and face slider move by up to 5. The face and hair re-pick
        /// and the clearing of the split hair layers are the same as in the other tiers.
        /// </summary>
        public static void PresetReloadForRandomReloadCountOther(
            CharacterCreateMenuUI menuUI,
            CharacterCreateModel model,
            HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;



            

            int faceId = avatarData.faceId;


            // Only -1 triggers the re-pick loop. A kept id goes to SetFace as it is.
            if (faceId == -1)
            {
                do
                {
                    faceId = Random.Range(0, model.faces.Length);
                }
                while (model.GetFace() == faceId);
            }

            model.SetFace(faceId);



            int hairId = avatarData.hairId;

            if (hairId == -1)
            {
                do
                {
                    hairId = Random.Range(0, model.hairs.Length);
                }
                while (model.GetHair() == hairId);
            }

            // As in the other tiers, the split hair layers are set to -1 here.
            model.SetHair(hairId);
            model.SetFrontHair(-1);
            model.SetBackHair(-1);
            model.SetAddHair(-1);


            
            
            LegacyUICharacterCreateSlider[] hairColorSliders = menuUI._hairColorWindow.sliders;
            



            Color color = avatarData.hairColor;
            Color hsv;

            ColorExtension.GetHSV(ref color, out hsv);


            // Example: a hue of 0.1 becomes 36. A draw of +5 gives 41, which becomes ≈ 0.114 if it
            // lies within slider 0's range.
            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-5, 5 + 1), hairColorSliders[0].slider.GetMin(), hairColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-10, 10 + 1), hairColorSliders[1].slider.GetMin(), hairColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-10, 10 + 1), hairColorSliders[2].slider.GetMin(), hairColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-10, 10 + 1), hairColorSliders[3].slider.GetMin(), hairColorSliders[3].slider.GetMax()) / 360.0f;




            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairColor(color);
            model.SetFrontHairColor(color);
            model.SetBackHairColor(color);
            model.SetAddHairColor(color);



            LegacyUICharacterCreateSlider[] hairSubColorSliders = menuUI._hairSubColorWindow.sliders;


            color = avatarData.hairSubColors[0];
            ColorExtension.GetHSV(ref color, out hsv);

            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-5, 5 + 1), hairSubColorSliders[0].slider.GetMin(), hairSubColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-10, 10 + 1), hairSubColorSliders[1].slider.GetMin(), hairSubColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-10, 10 + 1), hairSubColorSliders[2].slider.GetMin(), hairSubColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-10, 10 + 1), hairSubColorSliders[3].slider.GetMin(), hairSubColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairSubColor(color);
            model.SetFrontHairSubColor(color);
            model.SetBackHairSubColor(color);
            model.SetAddHairSubColor(color);




            LegacyUICharacterCreateSlider[] hairShadeAddColorSliders = menuUI._hairShadeAddColorWindow.sliders;
            color = avatarData.hairShadeAddColor;
            ColorExtension.GetHSV(ref color, out hsv);


            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-5, 5 + 1), hairShadeAddColorSliders[0].slider.GetMin(), hairShadeAddColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-10, 10 + 1), hairShadeAddColorSliders[1].slider.GetMin(), hairShadeAddColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-10, 10 + 1), hairShadeAddColorSliders[2].slider.GetMin(), hairShadeAddColorSliders[2].slider.GetMax()) / 360.0f;
            // The shade-add alpha is again not shifted.
            hsv.a = color.a;


            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetHairShadeAddColor(color);
            model.SetFrontHairShadeAddColor(color);
            model.SetBackHairShadeAddColor(color);
            model.SetAddHairShadeAddColor(color);



            LegacyUICharacterCreateSlider[] leftEyeSliders = menuUI._leftEyeColorWindow.sliders;

            color = avatarData.leftEyeColor;
            ColorExtension.GetHSV(ref color, out hsv);

            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-5, 5 + 1), leftEyeSliders[0].slider.GetMin(), leftEyeSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-10, 10 + 1), leftEyeSliders[1].slider.GetMin(), leftEyeSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-10, 10 + 1), leftEyeSliders[2].slider.GetMin(), leftEyeSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-10, 10 + 1), leftEyeSliders[3].slider.GetMin(), leftEyeSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            // Both eyes receive the shifted left eye colour.
            model.SetLeftEyeColor(color);
            model.SetRightEyeColor(color);





            LegacyUICharacterCreateSlider[] eyebrowColorSliders = menuUI._eyebrowColorWindow.sliders;
            color = avatarData.eyebrowColor;
            ColorExtension.GetHSV(ref color, out hsv);


            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-5, 5 + 1), eyebrowColorSliders[0].slider.GetMin(), eyebrowColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-10, 10 + 1), eyebrowColorSliders[1].slider.GetMin(), eyebrowColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-10, 10 + 1), eyebrowColorSliders[2].slider.GetMin(), eyebrowColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-10, 10 + 1), eyebrowColorSliders[3].slider.GetMin(), eyebrowColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetEyebrowColor(color);




            LegacyUICharacterCreateSlider[] skinColorSliders = menuUI._skinColorWindow.sliders;


            color = avatarData.skinColor;
            ColorExtension.GetHSV(ref color, out hsv);

            // Skin uses ±5 on every channel, including alpha.
            hsv.r = Mathf.Clamp(hsv.r * 360 + Random.Range(-5, 5 + 1), skinColorSliders[0].slider.GetMin(), skinColorSliders[0].slider.GetMax()) / 360.0f;
            hsv.g = Mathf.Clamp(hsv.g * 360 + Random.Range(-5, 5 + 1), skinColorSliders[1].slider.GetMin(), skinColorSliders[1].slider.GetMax()) / 360.0f;
            hsv.b = Mathf.Clamp(hsv.b * 360 + Random.Range(-5, 5 + 1), skinColorSliders[2].slider.GetMin(), skinColorSliders[2].slider.GetMax()) / 360.0f;
            hsv.a = Mathf.Clamp(color.a * 360 + Random.Range(-5, 5 + 1), skinColorSliders[3].slider.GetMin(), skinColorSliders[3].slider.GetMax()) / 360.0f;

            ColorExtension.SetHSV(hsv.r, hsv.g, hsv.b, out color);
            color.a = hsv.a;

            model.SetSkinColor(color);




           


            // Example: height 100 with a draw of -5 gives 95, which is clamped to the shape
            // slider's y bounds and truncated to int.
            int age = (int)Mathf.Clamp(avatarData.age + Random.Range(-5, 5 + 1), menuUI._ageWindow.slider.GetMin(), menuUI._ageWindow.slider.GetMax());
            int weight = (int)Mathf.Clamp(avatarData.weight + Random.Range(-5, 5 + 1), menuUI._shapeWindow.slider.GetMin().x, menuUI._shapeWindow.slider.GetMax().x);
            int height = (int)Mathf.Clamp(avatarData.height + Random.Range(-5, 5 + 1), menuUI._shapeWindow.slider.GetMin().y, menuUI._shapeWindow.slider.GetMax().y);
            custom.SetShape(age, weight, height);



            // The split hair adjustments are zeroed at every hair-adjust slider index, as in the
            // other tiers.
            for (int i = 0; i < menuUI._hairAdjustWindow.sliders.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, (int)Mathf.Clamp(avatarData.hairAdjusts[i] + Random.Range(-5, 5 + 1), menuUI._hairAdjustWindow.sliders[i].slider.GetMin(), menuUI._hairAdjustWindow.sliders[i].slider.GetMax()));
                custom.frontHairModule.SetFrontHairAdjust(i, 0);
                custom.backHairModule.SetBackHairAdjust(i, 0);
                custom.addHairModule.SetAddHairAdjust(i, 0);
            }


            custom.topModule.SetBreastSize((int)Mathf.Clamp(avatarData.breastSize + Random.Range(-5, 5 + 1), menuUI._breastSizeWindow.slider.GetMin(), menuUI._breastSizeWindow.slider.GetMax()));
            custom.SetMuscleMass((int)Mathf.Clamp(avatarData.muscleMass + Random.Range(-5, 5 + 1), menuUI._muscleMassWindow.slider.GetMin(), menuUI._muscleMassWindow.slider.GetMax()));



            for (int i = 0; i < menuUI._noseShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, (int)Mathf.Clamp(avatarData.noseShapes[i] + Random.Range(-5, 5 + 1), menuUI._noseShapeWindow.sliders[i].slider.GetMin(), menuUI._noseShapeWindow.sliders[i].slider.GetMax()));
            }


            custom.faceModule.SetMouthWidthSize((int)Mathf.Clamp(avatarData.mouthWidthSize + Random.Range(-5, 5 + 1), menuUI._mouthAdjustWindow.sliders[0].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeWidthSize((int)Mathf.Clamp(avatarData.eyeWidthSize + Random.Range(-5, 5 + 1), menuUI._eyeSizeWindow.sliders[1].slider.GetMin(), menuUI._eyeSizeWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeDistance((int)Mathf.Clamp(avatarData.eyeDistance + Random.Range(-5, 5 + 1), menuUI._eyePositionWindow.slider.GetMin().x, menuUI._eyePositionWindow.slider.GetMax().x));


            for (int i = 0; i < menuUI._eyebrowShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, (int)Mathf.Clamp(avatarData.eyebrowShapes[i] + Random.Range(-5, 5 + 1), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMin(), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMax()));
            }


            custom.faceModule.SetNoseSize((int)Mathf.Clamp(avatarData.noseSize + Random.Range(-5, 5 + 1), menuUI._noseAdjustWindow.sliders[0].slider.GetMin(), menuUI._noseAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetNosePosition((int)Mathf.Clamp(avatarData.nosePosition + Random.Range(-5, 5 + 1), menuUI._noseAdjustWindow.sliders[1].slider.GetMin(), menuUI._noseAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetMouthPosition((int)Mathf.Clamp(avatarData.mouthPosition + Random.Range(-5, 5 + 1), menuUI._mouthAdjustWindow.sliders[1].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeHeightSize((int)Mathf.Clamp(avatarData.eyeHeightSize + Random.Range(-5, 5 + 1), menuUI._eyeSizeWindow.sliders[0].slider.GetMin(), menuUI._eyeSizeWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeHeight((int)Mathf.Clamp(avatarData.eyeHeight + Random.Range(-5, 5 + 1), menuUI._eyePositionWindow.slider.GetMin().y, menuUI._eyePositionWindow.slider.GetMax().y));
        }






















        /// <summary>
        /// Randomises everything without a base record. Face and hair each get a new index that
        /// differs from the current one, and the split hair layers are set to -1. The hair, sub,
        /// shade-add, eye and eyebrow colours are random RGBA values. Skin is drawn from a constant
        /// table. Every body and face value is drawn across its slider's full range.
        /// </summary>
        public static void PresetReloadForRandom(
            CharacterCreateMenuUI menuUI,
            CharacterCreateModel model)
        {
            HumanCustom custom = model.custom;


            int faceId;

            do
            {
                // Unlike the tiered reloads, a new face is always drawn here, whatever the current
                // record holds.
                faceId = Random.Range(0, model.faces.Length);
            }
            while (model.GetFace() == faceId);
            model.SetFace(faceId);


            int hairId;

            do
            {
                hairId = Random.Range(0, model.hairs.Length);
            }
            while (model.GetHair() == hairId);

            // The main hair is set first, then the split layers are set to -1, and their
            // adjustments are zeroed below.
            model.SetHair(hairId);
            model.SetFrontHair(-1);
            model.SetBackHair(-1);
            model.SetAddHair(-1);



            // Float Random.Range includes both ends, so each of r, g, b and alpha lies in 0..1.
            // The colour is built directly in RGBA rather than through the HSV path.
            Color color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            model.SetHairColor(color);
            model.SetFrontHairColor(color);
            model.SetBackHairColor(color);
            model.SetAddHairColor(color);



            color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            model.SetHairSubColor(color);
            model.SetFrontHairSubColor(color);
            model.SetBackHairSubColor(color);
            model.SetAddHairSubColor(color);



            color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            model.SetHairShadeAddColor(color);
            model.SetFrontHairShadeAddColor(color);
            model.SetBackHairShadeAddColor(color);
            model.SetAddHairShadeAddColor(color);




            // One random colour is applied to both eyes.
            color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            model.SetLeftEyeColor(color);
            model.SetRightEyeColor(color);



            color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            model.SetEyebrowColor(color);






            // The int draw lies in 1..Length-1, so entry 0 of SkinColors is never chosen.
            color = CharacterCreateConstant.SkinColors[Random.Range(1, CharacterCreateConstant.SkinColors.Length)];
            model.SetSkinColor(color);





            // Float draws across each slider's range are truncated to int, so a slider's maximum
            // is reached only when the draw lands exactly on it. For example, a range of 0 to 100
            // yields 0..99, plus 100 on an exact hit.
            int age = (int)Random.Range(menuUI._ageWindow.slider.GetMin(), menuUI._ageWindow.slider.GetMax());
            int weight = (int)Random.Range(menuUI._shapeWindow.slider.GetMin().x, menuUI._shapeWindow.slider.GetMax().x);
            int height = (int)Random.Range(menuUI._shapeWindow.slider.GetMin().y, menuUI._shapeWindow.slider.GetMax().y);
            custom.SetShape(age, weight, height);



            // Only the main hair adjustments are randomised. The split hair adjustments are set to
            // 0 at the same indices.
            for (int i = 0; i < menuUI._hairAdjustWindow.sliders.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, (int)Random.Range(menuUI._hairAdjustWindow.sliders[i].slider.GetMin(), menuUI._hairAdjustWindow.sliders[i].slider.GetMax()));
                custom.frontHairModule.SetFrontHairAdjust(i, 0);
                custom.backHairModule.SetBackHairAdjust(i, 0);
                custom.addHairModule.SetAddHairAdjust(i, 0);
            }


            // Breast size and muscle mass are drawn across their single-value sliders' full
            // ranges.
            custom.topModule.SetBreastSize((int)Random.Range(menuUI._breastSizeWindow.slider.GetMin(), menuUI._breastSizeWindow.slider.GetMax()));
            custom.SetMuscleMass((int)Random.Range(menuUI._muscleMassWindow.slider.GetMin(), menuUI._muscleMassWindow.slider.GetMax()));



            // The nose and eyebrow shape loops are bounded by the slider counts, so they need no
            // avatar record.
            for (int i = 0; i < menuUI._noseShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, (int)Random.Range(menuUI._noseShapeWindow.sliders[i].slider.GetMin(), menuUI._noseShapeWindow.sliders[i].slider.GetMax()));
            }


            // The face values use the same slider indices and axes as the tiered reloads.
            custom.faceModule.SetMouthWidthSize((int)Random.Range(menuUI._mouthAdjustWindow.sliders[0].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeWidthSize((int)Random.Range(menuUI._eyeSizeWindow.sliders[1].slider.GetMin(), menuUI._eyeSizeWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeDistance((int)Random.Range(menuUI._eyePositionWindow.slider.GetMin().x, menuUI._eyePositionWindow.slider.GetMax().x));


            for (int i = 0; i < menuUI._eyebrowShapeWindow.sliders.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, (int)Random.Range(menuUI._eyebrowShapeWindow.sliders[i].slider.GetMin(), menuUI._eyebrowShapeWindow.sliders[i].slider.GetMax()));
            }


            custom.faceModule.SetNoseSize((int)Random.Range(menuUI._noseAdjustWindow.sliders[0].slider.GetMin(), menuUI._noseAdjustWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetNosePosition((int)Random.Range(menuUI._noseAdjustWindow.sliders[1].slider.GetMin(), menuUI._noseAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetMouthPosition((int)Random.Range(menuUI._mouthAdjustWindow.sliders[1].slider.GetMin(), menuUI._mouthAdjustWindow.sliders[1].slider.GetMax()));
            custom.faceModule.SetEyeHeightSize((int)Random.Range(menuUI._eyeSizeWindow.sliders[0].slider.GetMin(), menuUI._eyeSizeWindow.sliders[0].slider.GetMax()));
            custom.faceModule.SetEyeHeight((int)Random.Range(menuUI._eyePositionWindow.slider.GetMin().y, menuUI._eyePositionWindow.slider.GetMax().y));
        }














        /// <summary>
        /// Applies avatarData to the model exactly, with no randomness: the face, main and split
        /// hair ids, every colour, body shape, every adjustment array and the face values. Top and
        /// bottom are not changed, and the right eye keeps its own stored colour.
        /// </summary>
        public static void PresetReloadForRandomPreset(
            CharacterCreateModel model,
            HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;



            // Ids are passed straight to the setters, so a -1 stored in the record reaches the
            // model unchanged.
            model.SetFace(avatarData.faceId);

            model.SetHair(avatarData.hairId);
            model.SetHairColor(avatarData.hairColor);
            model.SetHairSubColor(avatarData.hairSubColors[0]);
            model.SetHairShadeAddColor(avatarData.hairShadeAddColor);


            model.SetFrontHair(avatarData.frontHairId);
            model.SetFrontHairColor(avatarData.frontHairColor);
            model.SetFrontHairSubColor(avatarData.frontHairSubColors[0]);
            model.SetFrontHairShadeAddColor(avatarData.frontHairShadeAddColor);


            model.SetBackHair(avatarData.backHairId);
            model.SetBackHairColor(avatarData.backHairColor);
            model.SetBackHairSubColor(avatarData.backHairSubColors[0]);
            model.SetBackHairShadeAddColor(avatarData.backHairShadeAddColor);


            model.SetAddHair(avatarData.addHairId);
            model.SetAddHairColor(avatarData.addHairColor);
            model.SetAddHairSubColor(avatarData.addHairSubColors[0]);
            model.SetAddHairShadeAddColor(avatarData.addHairShadeAddColor);


            model.SetLeftEyeColor(avatarData.leftEyeColor);
            model.SetRightEyeColor(avatarData.rightEyeColor);
            model.SetEyebrowColor(avatarData.eyebrowColor);
            model.SetSkinColor(avatarData.skinColor);


            // The shape is applied in one call before the per-index adjustments, as in
            // CreateChara.
            custom.SetShape(avatarData.age, avatarData.weight, avatarData.height);
            // The loop counts come from the record's arrays, not from the UI sliders, so this
            // method needs no menu.
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, avatarData.hairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                custom.frontHairModule.SetFrontHairAdjust(i, avatarData.frontHairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                custom.backHairModule.SetBackHairAdjust(i, avatarData.backHairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                custom.addHairModule.SetAddHairAdjust(i, avatarData.addHairAdjusts[i]);
            }

            custom.topModule.SetBreastSize(avatarData.breastSize);
            custom.SetMuscleMass(avatarData.muscleMass);


            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, avatarData.noseShapes[i]);
            }
            

            // Face values are applied in the same order as in the random reloads rather than the
            // order used in CreateChara.
            custom.faceModule.SetMouthWidthSize(avatarData.mouthWidthSize);
            custom.faceModule.SetEyeWidthSize(avatarData.eyeWidthSize);
            custom.faceModule.SetEyeDistance(avatarData.eyeDistance);
         
            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, avatarData.eyebrowShapes[i]);
            }


            custom.faceModule.SetNoseSize(avatarData.noseSize);
            custom.faceModule.SetNosePosition(avatarData.nosePosition);
            custom.faceModule.SetMouthPosition(avatarData.mouthPosition);
            custom.faceModule.SetEyeHeightSize(avatarData.eyeHeightSize);
            custom.faceModule.SetEyeHeight(avatarData.eyeHeight);
        }

        /// <summary>
        /// Performs the same writes, in the same order, as PresetReloadForRandomPreset, applying a
        /// logged avatar record to the model field by field, again without touching top or bottom.
        /// </summary>
        public static void PresetReloadForRandomLogPreset(
            CharacterCreateModel model,
            HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;


            


            // The logged ids are applied directly, including any -1 for unused hair layers.
            model.SetFace(avatarData.faceId);

            model.SetHair(avatarData.hairId);
            model.SetHairColor(avatarData.hairColor);
            model.SetHairSubColor(avatarData.hairSubColors[0]);
            model.SetHairShadeAddColor(avatarData.hairShadeAddColor);


            model.SetFrontHair(avatarData.frontHairId);
            model.SetFrontHairColor(avatarData.frontHairColor);
            model.SetFrontHairSubColor(avatarData.frontHairSubColors[0]);
            model.SetFrontHairShadeAddColor(avatarData.frontHairShadeAddColor);


            model.SetBackHair(avatarData.backHairId);
            model.SetBackHairColor(avatarData.backHairColor);
            model.SetBackHairSubColor(avatarData.backHairSubColors[0]);
            model.SetBackHairShadeAddColor(avatarData.backHairShadeAddColor);


            model.SetAddHair(avatarData.addHairId);
            model.SetAddHairColor(avatarData.addHairColor);
            model.SetAddHairSubColor(avatarData.addHairSubColors[0]);
            model.SetAddHairShadeAddColor(avatarData.addHairShadeAddColor);


            model.SetLeftEyeColor(avatarData.leftEyeColor);
            model.SetRightEyeColor(avatarData.rightEyeColor);
            model.SetEyebrowColor(avatarData.eyebrowColor);
            model.SetSkinColor(avatarData.skinColor);


            // The body shape and adjustments come from the log record with no clamping, so they
            // must already lie within the model's accepted ranges.
            custom.SetShape(avatarData.age, avatarData.weight, avatarData.height);
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, avatarData.hairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                custom.frontHairModule.SetFrontHairAdjust(i, avatarData.frontHairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                custom.backHairModule.SetBackHairAdjust(i, avatarData.backHairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                custom.addHairModule.SetAddHairAdjust(i, avatarData.addHairAdjusts[i]);
            }

            custom.topModule.SetBreastSize(avatarData.breastSize);
            custom.SetMuscleMass(avatarData.muscleMass);


            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, avatarData.noseShapes[i]);
            }


            custom.faceModule.SetMouthWidthSize(avatarData.mouthWidthSize);
            custom.faceModule.SetEyeWidthSize(avatarData.eyeWidthSize);
            custom.faceModule.SetEyeDistance(avatarData.eyeDistance);

            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, avatarData.eyebrowShapes[i]);
            }


            custom.faceModule.SetNoseSize(avatarData.noseSize);
            custom.faceModule.SetNosePosition(avatarData.nosePosition);
            custom.faceModule.SetMouthPosition(avatarData.mouthPosition);
            custom.faceModule.SetEyeHeightSize(avatarData.eyeHeightSize);
            custom.faceModule.SetEyeHeight(avatarData.eyeHeight);
        }







        /// <summary>
        /// Performs the same writes as PresetReloadForRandomPreset, using avatarData as the state
        /// to return to. Nothing is randomised or clamped, and top and bottom stay as they are.
        /// </summary>
        public static void PresetReloadForRestore(CharacterCreateModel model, HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;


            

            // The restore applies the record's face and hair ids exactly, even -1, because none of
            // the re-pick logic runs here.
            model.SetFace(avatarData.faceId);

            model.SetHair(avatarData.hairId);
            model.SetHairColor(avatarData.hairColor);
            model.SetHairSubColor(avatarData.hairSubColors[0]);
            model.SetHairShadeAddColor(avatarData.hairShadeAddColor);


            model.SetFrontHair(avatarData.frontHairId);
            model.SetFrontHairColor(avatarData.frontHairColor);
            model.SetFrontHairSubColor(avatarData.frontHairSubColors[0]);
            model.SetFrontHairShadeAddColor(avatarData.frontHairShadeAddColor);


            model.SetBackHair(avatarData.backHairId);
            model.SetBackHairColor(avatarData.backHairColor);
            model.SetBackHairSubColor(avatarData.backHairSubColors[0]);
            model.SetBackHairShadeAddColor(avatarData.backHairShadeAddColor);


            model.SetAddHair(avatarData.addHairId);
            model.SetAddHairColor(avatarData.addHairColor);
            model.SetAddHairSubColor(avatarData.addHairSubColors[0]);
            model.SetAddHairShadeAddColor(avatarData.addHairShadeAddColor);


            model.SetLeftEyeColor(avatarData.leftEyeColor);
            model.SetRightEyeColor(avatarData.rightEyeColor);
            model.SetEyebrowColor(avatarData.eyebrowColor);
            model.SetSkinColor(avatarData.skinColor);


            // The shape is applied before the adjustment arrays, matching the order used by the
            // other apply methods.
            custom.SetShape(avatarData.age, avatarData.weight, avatarData.height);
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                custom.hairModule.SetHairAdjust(i, avatarData.hairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                custom.frontHairModule.SetFrontHairAdjust(i, avatarData.frontHairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                custom.backHairModule.SetBackHairAdjust(i, avatarData.backHairAdjusts[i]);
            }
            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                custom.addHairModule.SetAddHairAdjust(i, avatarData.addHairAdjusts[i]);
            }

            custom.topModule.SetBreastSize(avatarData.breastSize);
            custom.SetMuscleMass(avatarData.muscleMass);


            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                custom.faceModule.SetNoseShape(i, avatarData.noseShapes[i]);
            }


            custom.faceModule.SetMouthWidthSize(avatarData.mouthWidthSize);
            custom.faceModule.SetEyeWidthSize(avatarData.eyeWidthSize);
            custom.faceModule.SetEyeDistance(avatarData.eyeDistance);

            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                custom.faceModule.SetEyebrowShape(i, avatarData.eyebrowShapes[i]);
            }


            custom.faceModule.SetNoseSize(avatarData.noseSize);
            custom.faceModule.SetNosePosition(avatarData.nosePosition);
            custom.faceModule.SetMouthPosition(avatarData.mouthPosition);
            custom.faceModule.SetEyeHeightSize(avatarData.eyeHeightSize);
            custom.faceModule.SetEyeHeight(avatarData.eyeHeight);
        }


        /// <summary>
        /// Copies from into to through FromAvatarData, then rewrites to's seven part id fields as
        /// positions in the given lists. Afterwards those fields hold list indices, not master ids.
        /// Face and hair positions are -1 when not found, while top and bottom fall back to 0, the
        /// first entry. Main hair and split hair are then made exclusive.
        /// </summary>
        public static void CopyAvatarData(HumanAvatarData to, HumanAvatarData from,
        List<FaceData> faces, List<HairData> hairs, List<HairData> frontHairs, List<HairData> backHairs, List<HairData> addHairs,
        int[] tops, int[] bottoms)
        {
            // The differing defaults matter later. A missing face or hair yields -1, while a
            // missing top or bottom silently selects index 0.
            int faceIndex = -1;
            int hairIndex = -1;
            int frontHairIndex = -1;
            int backHairIndex = -1;
            int addHairIndex = -1;
            int topIndex = 0;
            int bottomIndex = 0;

            // The full copy happens first, so every field not rewritten below, such as colours and
            // shape, keeps from's value.
            to.FromAvatarData(from);


            // Each search stops at the first match, so a duplicated id maps to its earliest
            // position.
            for (int i = 0; i < faces.Count; i++)
            {
                if (from.faceId == faces[i].faceId)
                {
                    faceIndex = i;
                    break;
                }
            }

            for (int i = 0; i < hairs.Count; i++)
            {
                if (from.hairId == hairs[i].hairId)
                {
                    hairIndex = i;
                    break;
                }
            }

            for (int i = 0; i < frontHairs.Count; i++)
            {
                if (from.frontHairId == frontHairs[i].hairId)
                {
                    frontHairIndex = i;
                    break;
                }
            }

            for (int i = 0; i < backHairs.Count; i++)
            {
                if (from.backHairId == backHairs[i].hairId)
                {
                    backHairIndex = i;
                    break;
                }
            }

            for (int i = 0; i < addHairs.Count; i++)
            {
                if (from.addHairId == addHairs[i].hairId)
                {
                    addHairIndex = i;
                    break;
                }
            }

            for (int i = 0; i < tops.Length; i++)
            {
                if (from.topId == tops[i])
                {
                    topIndex = i;
                    break;
                }
            }

            for (int i = 0; i < bottoms.Length; i++)
            {
                if (from.bottomId == bottoms[i])
                {
                    bottomIndex = i;
                    break;
                }
            }


            // A nonzero main hair found in the list wins and clears the split layers. Otherwise,
            // any nonzero split layer found in its list clears the main hair and keeps all split
            // positions as found. Otherwise the split layers are cleared. Example: hairId 0 and
            // frontHairId 12 found at position 3 take the second branch, giving hairIndex -1 and
            // frontHairIndex 3.
            if (from.hairId != 0 && hairIndex != -1)
            {
                frontHairIndex = -1;
                backHairIndex = -1;
                addHairIndex = -1;
            }
            else if (
                (from.frontHairId != 0 && frontHairIndex != -1) ||
                (from.backHairId != 0 && backHairIndex != -1) ||
                (from.addHairId != 0 && addHairIndex != -1))
            {
                hairIndex = -1;
            }
            else
            {
                // In the fallback branch the main hair keeps its looked-up position. That is -1 if
                // not found, or the position of an id-0 entry if the list has one.
                frontHairIndex = -1;
                backHairIndex = -1;
                addHairIndex = -1;
            }



            // The fields named Id are overwritten with positions here, and the copied master ids
            // are discarded.
            to.faceId = faceIndex;
            to.hairId = hairIndex;
            to.frontHairId = frontHairIndex;
            to.backHairId = backHairIndex;
            to.addHairId = addHairIndex;
            to.topId = topIndex;
            to.bottomId = bottomIndex;
        }



        /// <summary>
        /// Reads the model's full current state back into avatarData: shape, adjustments, face
        /// values, colours and finally part ids. It covers the same fields as
        /// StorePresetLogAvatarData. Top and bottom ids are not written.
        /// </summary>
        public static void StoreAvatarData(CharacterCreateModel model, HumanAvatarData avatarData)
        {
            HumanCustom custom = model.custom;



            avatarData.age = custom.GetAge();
            avatarData.weight = custom.GetWeight();
            avatarData.height = custom.GetHeight();
            // The adjustment loops are bounded by avatarData's arrays, so the record decides how
            // many indices are read from each hair module.
            for (int i = 0; i < avatarData.hairAdjusts.Length; i++)
            {
                avatarData.hairAdjusts[i] = custom.hairModule.GetHairAdjust(i);
            }
            for (int i = 0; i < avatarData.frontHairAdjusts.Length; i++)
            {
                avatarData.frontHairAdjusts[i] = custom.frontHairModule.GetFrontHairAdjust(i);
            }
            for (int i = 0; i < avatarData.backHairAdjusts.Length; i++)
            {
                avatarData.backHairAdjusts[i] = custom.backHairModule.GetBackHairAdjust(i);
            }
            for (int i = 0; i < avatarData.addHairAdjusts.Length; i++)
            {
                avatarData.addHairAdjusts[i] = custom.addHairModule.GetAddHairAdjust(i);
            }



            avatarData.breastSize = custom.topModule.GetBreastSize();
            avatarData.muscleMass = custom.GetMuscleMass();


            avatarData.noseSize = custom.faceModule.GetNoseSize();
            avatarData.nosePosition = custom.faceModule.GetNosePosition();
            for (int i = 0; i < avatarData.noseShapes.Length; i++)
            {
                avatarData.noseShapes[i] = custom.faceModule.GetNoseShape(i);
            }


            avatarData.mouthWidthSize = custom.faceModule.GetMouthWidthSize();
            avatarData.mouthPosition = custom.faceModule.GetMouthPosition();
            avatarData.eyeWidthSize = custom.faceModule.GetEyeWidthSize();
            avatarData.eyeHeightSize = custom.faceModule.GetEyeHeightSize();
            avatarData.eyeDistance = custom.faceModule.GetEyeDistance();
            avatarData.eyeHeight = custom.faceModule.GetEyeHeight();
            for (int i = 0; i < avatarData.eyebrowShapes.Length; i++)
            {
                avatarData.eyebrowShapes[i] = custom.faceModule.GetEyebrowShape(i);
            }



            // As elsewhere, only element 0 of each sub-colour array is refreshed. Other elements
            // keep their previous values.
            avatarData.hairColor = model.GetHairColor();
            avatarData.hairSubColors[0] = model.GetHairSubColor();
            avatarData.hairShadeAddColor = model.GetHairShadeAddColor();

            avatarData.frontHairColor = model.GetFrontHairColor();
            avatarData.frontHairSubColors[0] = model.GetFrontHairSubColor();
            avatarData.frontHairShadeAddColor = model.GetFrontHairShadeAddColor();

            avatarData.backHairColor = model.GetBackHairColor();
            avatarData.backHairSubColors[0] = model.GetBackHairSubColor();
            avatarData.backHairShadeAddColor = model.GetBackHairShadeAddColor();

            avatarData.addHairColor = model.GetAddHairColor();
            avatarData.addHairSubColors[0] = model.GetAddHairSubColor();
            avatarData.addHairShadeAddColor = model.GetAddHairShadeAddColor();

            avatarData.leftEyeColor = model.GetLeftEyeColor();
            avatarData.rightEyeColor = model.GetRightEyeColor();
            avatarData.eyebrowColor = model.GetEyebrowColor();
            avatarData.skinColor = model.GetSkinColor();




            // The part ids are written last, after every colour and shape value, and are taken as
            // the model's getters return them.
            avatarData.faceId = model.GetFace();
            avatarData.hairId = model.GetHair();
            avatarData.frontHairId = model.GetFrontHair();
            avatarData.backHairId = model.GetBackHair();
            avatarData.addHairId = model.GetAddHair();
        }
    }
}
