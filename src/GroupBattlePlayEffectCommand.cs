/*
 * Plays a foreground UI effect together with a prepared sound effect at a fixed moment before a
 * scheduled group battle start, as a command driven by Start, Update and Stop. The constructor
 * turns the UTC start ticks into server time and subtracts PlayEffectOffsetTime. Start loads the
 * effect and prepares SE 1011 only if that moment is still ahead, and then moves step to 1. Update
 * goes through step 1 (wait for the resource), step 2 (play when the moment arrives) and step 3
 * (wait for the sound to end), falling through to the next step within the same frame. It finishes
 * by calling Stop, which unloads the resource and stops the track.
 */
using System;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// 集会戦用、対戦画面用エフェクト再生演出
    /// </summary>
    public class GroupBattlePlayEffectCommand : ICommand
    {
        // 再生ポイントのオフセット（秒数）
        private const float PlayEffectOffsetTime = 4f;

        private FieldContext fieldContext;

        private DateTime playEffectTime;    // エフェクト再生ポイント
        private string effectPath;          // エフェクトファイルパス
        private IResource effectResource;   // エフェクトリソース
        private int prepareSoundId;         // 演出用サウンドID
        /// <summary>
        /// A value of 0 means Start found the play time already passed, and Update then stops at
        /// once; 1 to 3 are the stages handled in Update.
        /// </summary>
        private int step;                   // 演出ステップ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="effectFileName">再生するエフェクトファイル名</param>
        /// <param name="startUtcTimeTicks">対戦予定開始時刻(Utc)</param>
        /// <param name="inFieldContext">フィールドコンテキストクラス</param>
        public GroupBattlePlayEffectCommand(string effectFileName, long startUtcTimeTicks, FieldContext inFieldContext)
        {
            fieldContext = inFieldContext;
            // Example: a battle starting at 20:00:00 server time gives a play time of 19:59:56.
            playEffectTime = ServerTime.UtcTicksToServerTime(startUtcTimeTicks).AddSeconds(-PlayEffectOffsetTime);
            effectPath = "effects/" + effectFileName;
        }
        /// <summary>
        /// エフェクトの読み込みをしておく
        /// </summary>
        public override void Start()
        {
            base.Start();

            // プレイ時間を過ぎていたら処理しない
            var timeSpan = playEffectTime - fieldContext.serverDateTime;
            var sec = (float)timeSpan.TotalSeconds;
            if (sec <= 0f)
            {
                return;
            }

            effectResource = ResourceManager.Load(effectPath);
            //  演出に使用するSEを読込
            prepareSoundId = SoundManager.PrepareSE(1011);

            // Reached only after the resource and sound were requested, so step 1 can rely on
            // effectResource being set.
            step++;
        }
        /// <summary>
        /// 演出終了
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            if (effectResource != null)
            {
                ResourceManager.UnloadImmidiate(effectResource);
                effectResource = null;
            }

            // Zero means no sound was prepared, or step 3 already saw it finish and cleared the
            // ID, so no track is stopped.
            if (prepareSoundId != 0)
            {
                SoundManager.StopTrack(prepareSoundId);
            }
        }
        /// <summary>
        /// 待機時刻まで待ちます
        /// 読込後エフェクト再生、演出sound再生
        /// </summary>
        public override void Update()
        {
            //  エラー処理か終了ステップに飛ばす
            if (step == 0)
            {
                Stop();
                return;
            }

            //  リソースファイルの読込待ち
            if (step == 1)
            {
                if (!effectResource.IsReady())
                {
                    return;
                }

                step++;
            }

            //  演出再生開始ステップ
            if (step == 2)
            {
                var timeSpan = playEffectTime - fieldContext.serverDateTime;
                var sec = (float)timeSpan.TotalSeconds;
                if (sec <= 0f)
                {
                    //  再生開始１フレームを過ぎたら処理しない
                    if (sec + Time.unscaledDeltaTime > 0f)
                    {
                        var effectResObj = effectResource.GetResource();
                        if (effectResObj != null)
                        {
                            var canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.Foreground);
                            var effect = EffectManager.CreateEffect(effectResObj);
                            effect.selfTransform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
                            effect.selfTransform.localScale = new Vector3(2f, 2f, 2f);
                            effect.SetLayer(IEffect.RenderLayer.UI_Normal);
                            effect.SetOrderInLayer(canvas.getOrderInLayer());
                            effect.SetAutoDestroy(true);
                            effect.SetEnabled(true);
                            effect.Play();

                            // Resumes the sound prepared in Start so it begins together with the
                            // effect.
                            SoundManager.ResumeTrack(prepareSoundId);
                        }
                    }

                    step++;
                }
            }

            //  演出完了待ち
            if (step == 3)
            {
                if (SoundManager.IsPlayTrack(prepareSoundId))
                {
                    return;
                }

                // Cleared so that Stop does not stop a track that has already ended.
                prepareSoundId = 0;
                Stop();
            }
        }
    }
}
