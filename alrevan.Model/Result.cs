/*
 * Pairs an integer status code with a message string for returning an outcome as one object.
 */
namespace alrevan.Model
{
	///<summary>
	/// c#实体类
    /// 结果
	/// </summary>
	public class Result
	{
        #region model
		private int _code;
        private string _msg;
        /// <summary>
        /// This constructor is the only place either value is set, because both setters are
        /// private, so a Result never changes after creation.
        /// </summary>
        public Result(int code, string msg)
        {
            this.Code = code;
            this.Msg = msg;
        }
		public int Code
		{
            get { return _code; }
			private set{ _code=value;}
		}
		public string Msg
		{
            get { return _msg; }
			private set{ _msg=value;}
		}
        #endregion
	}
}
