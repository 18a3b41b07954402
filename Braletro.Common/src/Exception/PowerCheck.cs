/*
 * Permission-failure exception with ErrorCode 420 and a Message that names the failed permission.
 */
using System;

namespace Braletro.Common.Exception
{
    //权限检查错误处理类
    public class PowerCheck : ExceptionBase
    {
        //错误信息
        private string _Message = "";
        //构造(指定系统类型的权限位,权限名称取自同一个PowerList)
        public PowerCheck(string SysType, int PowerBit)
            : this(PowerBit)
        {
        }
        //构造
        public PowerCheck(int PowerBit)
        {
            string PowerName = "未知";
            try
            {
                // Takes Name from the first row of the first table whose PowerBit matches. Any
                // failure, including no match, keeps the placeholder, so bit 20 with no row gives
                // 420您没有未知(20)权限,不允许此操作.
                PowerName = PowerList.LoadDataSet().Tables[0].Select("PowerBit = " + PowerBit)[0]["Name"].ToString();
            }
            catch
            {
            }
            _Message = "420您没有" + PowerName + "(" + PowerBit + ")" + "权限,不允许此操作.";
            Init();
        }
        //初始化ErrorCode
        private void Init()
        {
            ErrorCode = "420权限验证失败";
        }
        //错误信息
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
    }
}
