namespace Briletro
{
    /// <summary>
    /// ダイナミクスボリューム種別
    /// </summary>
    public enum DynamicsVolumeType
    {
        /// <summary>
        /// Zero means no volume modifier is applied.
        /// </summary>
        None = 0,       //!< モディファイヤなし
        Cube = 1,       //!< キューブ
        Sphere = 2,     //!< 球
        Cylinder = 3,   //!< 円柱
        Cone = 4,       //!< 円錐
        Torus = 5,      //!< ドーナツ
    }
}
