namespace Briletro
{
    /// <summary>
    /// モデルタイプ
    /// <para>キャラクター生成・使用する際に呼ばれるGetModel関数のオーバーロードを判断するのに使用する</para>
    /// <para>Humanモデルの読み込み時に使用するマテリアルのオーバーライド・人型の半透明処理を行うかの判断も担当する</para>
    /// </summary>
    public enum ModelType
    {
        /// <summary>デフォルト</summary>
        Default,
        /// <summary>人型(人型用のマテリアル・半透明処理を行う)</summary>
        Human,
        /// <summary>アクター</summary>
        Actor,
        /// <summary>アクセサリ(人型用のマテリアル・半透明処理を行う)</summary>
        Accessory,
        /// <summary>なし(更新登録・揺れ物・可視マスクなし)</summary>
        None
    }
}
