/*
 * Collects every RawImage and CustomText under a GameObject into fixed-size arrays, including
 * inactive ones and any on the object itself. Each RawImage is wrapped in a new LegacyUIRawImage,
 * while the CustomText components are copied by reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
    public class RoomingUIResource {

        public readonly LegacyUIRawImage[] Images;
        public readonly CustomText[] Texts;

        /// <summary>
        /// Sizes both arrays exactly; their slots stay null until filled.
        /// </summary>
        public RoomingUIResource(int numImage, int numText) {
            Images = new LegacyUIRawImage[numImage];
            Texts = new CustomText[numText];
        }

        public static RoomingUIResource Duplicate(GameObject gobj) {
            Transform root = gobj.transform;

            RawImage[] images = root.GetComponentsInChildren<RawImage>(true);
            CustomText[] texts = root.GetComponentsInChildren<CustomText>(true);

            RoomingUIResource resource = new RoomingUIResource(images.Length, texts.Length);

            for (int index = 0; index < images.Length; ++index) {
                resource.Images[index] = new LegacyUIRawImage(images[index]);
            }
            System.Array.Copy(texts, resource.Texts, texts.Length);

            return resource;
        }
    }
}
