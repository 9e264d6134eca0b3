/*
 * Struct pairing a result code with an optional user object, null by default.
 */
namespace Briletro
{

    public struct Result
    {
        ResultCode _code;
        object _userInfo;

        public Result(ResultCode code)
        {
            _code = code;
            _userInfo = null;
        }

        public Result(ResultCode code, object userInfo)
        {
            _code = code;
            _userInfo = userInfo;
        }

        /// <summary>
        /// As Result is a struct, SetCode and SetUserInfo change only the instance they are called
        /// on; copies keep their old values.
        /// </summary>
        public void SetCode(ResultCode code)
        {
            _code = code;
        }

        public ResultCode GetCode()
        {
            return _code;
        }

        public void SetUserInfo(object userInfo)
        {
            _userInfo = userInfo;
        }

        public object GetUserInfo()
        {
            return _userInfo;
        }
    }
}
