/*
 * Writes a human avatar's look and equipment into a parameter block. It overrides Write from
 * HumanAvatarPacket2 and reuses that class's fields and ParameterCode enum. The block starts with
 * RequestCode.Parameter and a one-byte pair count. Then come code/value pairs in a fixed order,
 * from the face and hair settings through the body, equipment, custom data and voice. Single
 * values go out through WriteInt, and arrays go out over their whole length.
 */
using System;
using Briletro;


namespace Briletro
{
    /// <summary>
    /// 人型アバターパケット
    /// </summary>
    public class HumanAvatarPacket3 : HumanAvatarPacket2
    {

        /// <summary>
        /// パケットの書き出し
        /// </summary>
        /// <param name="writer">書き出し用バッファ</param>
        public override void Write(NetworkWriter writer)
        {
            // 31 is the number of code/value pairs written below, counting from Gender through
            // VoiceType. A parameter reader loops exactly that many times, so adding or removing a
            // pair here means changing this number as well.
            int ParameterCount = 31;
            // The request code comes first, then the count, then the pairs. The Read methods of
            // the other parameter classes expect this order: they take a leading code and a count
            // before they loop.
            writer.WriteRequestCode(RequestCode.Parameter);
            // The count goes out as a single byte, so a block can hold at most 255 pairs.
            writer.WriteParameterCount((byte)ParameterCount);

            // Each value is preceded by its ParameterCode, so a reader matches fields by code
            // rather than by position. gender is cast to int before it is written.
            writer.WriteParameterCode((byte)HumanAvatarPacket2.ParameterCode.Gender);
            writer.WriteInt ((int)gender);                      //< ユニット01    (1 Byte) ユニット01    (1 Byte)
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairColor);
            writer.WriteInt ( hairColor );                      //< ユニット02    (1 Byte) ユニット02    (1 Byte)
            // hairSubColors must be non-null when Write runs, because its Length is read to write
            // the array from index 0 to the end.
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairSubColors);
            // 髪サブカラー
            writer.WriteIntArray (hairSubColors, 0, hairSubColors.Length );   //< ユニット03   （4 Bit） ユニット03   （4 Bit）
            // hairShadeAddColor comes right after the sub colours, ahead of the eye colours, in
            // this fixed sequence.
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairShadeAddColor);
            writer.WriteInt ( hairShadeAddColor );              //< ユニット31   （1 Byte)　ユニット31  （1 Byte)
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.LeftEyeColor);
            writer.WriteInt ( leftEyeColor );                   //< 左目の色  ユニット05   （1 Byte） ユニット05   （1 Byte）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.RightEyeColor);
            writer.WriteInt ( rightEyeColor );                  //< 右目の色  ユニット06   （1 Byte） ユニット06   （1 Byte）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.BrowColor );
            writer.WriteInt ( browColor );                      //< 眉毛の色  ユニット07   （1 Byte） ユニット07   （1 Byte）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.SkinColor);
            writer.WriteInt ( skinColor );                      //< 肌の色  ユニット08   （1 Byte）  ユニット08   （1 Byte）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.Age);
            writer.WriteInt ( age );                            //< 年齢   （1 Byte) ユニット09  （1 Byte)
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.Shape);
            // shape is sent in full. Like every array in this method, it must be non-null here or
            // reading Length throws.
            writer.WriteIntArray (shape, 0, shape.Length);       //< 髪位置、髪サイズ、鼻、口、目、髪色の調整（4 Bit) ユニット13(4 Bit)
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairAdjust1);
            // The four hair adjustment values are sent as four separate int pairs, each under its
            // own code.
            writer.WriteInt ( hairAdjust1 );                    //< 髪の調整値１  ユニット14-15-16   （26 Bit） ユニット14-15-16   （26 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairAdjust2);
            writer.WriteInt ( hairAdjust2 );                    //< 髪の調整値２  ユニット17-18-19   （26 Bit） ユニット17-18-19   （26 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairAdjust3);
            writer.WriteInt ( hairAdjust3 );                    //< 髪の調整値３  ユニット20-21-22   （26 Bit） ユニット20-21-22   （26 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HairAdjust4);
            writer.WriteInt ( hairAdjust4 );                    //< 髪の調整値４ 4Bit         ユニット23-24        （12 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.NoseSize);
            writer.WriteInt ( noseSize );                       //< 鼻のサイズ  ユニット24-25  （8 Bit） ユニット24-25  （8 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.NosePosition);
            writer.WriteInt ( nosePosition );                   //< 鼻の位置  （6 Bit） ユニット26    （6 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.NoseShapes);
            // noseShapes goes out as a whole int array under a single code, between the nose
            // position and the mouth size.
            writer.WriteIntArray (noseShapes, 0, noseShapes.Length );  //< 鼻の調整値   （24 Bit） ユニット28-27-27    （24 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.MouthSize );
            writer.WriteInt ( mouthSize );                      //< 口のサイズ  （6 Bit） ユニット27    （6 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.MouthPosition);
            writer.WriteInt ( mouthPosition );                  //< 口の位置  （2 Bit） ユニット28    （2 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.EyeHeightSize);
            writer.WriteInt ( eyeHeightSize );                  //< 目の縦幅 （3 Bit) ユニット28    （3 Bit)
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.EyeWidthSize);
            writer.WriteInt ( eyeWidthSize );                   //< 目の横幅  ユニット28     （5 Bit）  ユニット28     （5 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.EyePosition);
            // eyePosition and browShapes are both int arrays written over their full length.
            writer.WriteIntArray (eyePosition, 0, eyePosition.Length);    //< 目の位置  ユニット28-29-30-31  （18 Bit） ユニット28-29-30-31  （18 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.BrowShapes);
            writer.WriteIntArray (browShapes, 0, browShapes.Length );  //< 眉頭位置調整   （48 Bit）
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.BreastSize);
            writer.WriteInt ( breastSize );                     //< 胸サイズ  （8 Bit）

            // Equipment follows the face and body settings. The accessory IDs and the body-part
            // IDs go out as whole int arrays, and each weapon goes out as a single int.
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.AccessoryId);
            writer.WriteIntArray (accessoryIds, 0, accessoryIds.Length);    //< ブレスレットID
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.BodyParts);
            writer.WriteIntArray (bodyParts, 0, bodyParts.Length);         //< 今着ている服のIDの配列
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.SubWeapon);
            writer.WriteInt ( subWeapon );
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.MainWeapon );
            writer.WriteInt ( mainWeapon );

            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HeadAccessory);
            writer.WriteInt ( headAccessory );                  //<  ベール
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.HumanAvatarCustom );
            // customData is sent as an array of nested parameter packets over its full length, so
            // it must be non-null.
            writer.WriteParameterPacketArray (customData, 0, customData.Length);
            writer.WriteParameterCode ((byte)HumanAvatarPacket2.ParameterCode.VoiceType);
            // VoiceType is the last pair and the only value here that goes through WriteByte
            // instead of WriteInt.
            writer.WriteByte ( VoiceType);
        }
    }
}
