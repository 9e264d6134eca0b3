using System;

namespace Briletro
{
    /// <summary>
    /// エモーションスクリプトパラメーターの型種類
    /// </summary>
    public enum EmotionScriptExecuteArgType
    {
        /// <summary>
        /// The gaps between numbers are part of the argument encoding and must not be renumbered.
        /// </summary>
        Byte = 1,   //!< Byte型
        Short = 2,  //!< Short型
        Int = 3,    //!< Int型
        Float = 5,  //!< Float型
        String = 8, //!< String型
    }
}
