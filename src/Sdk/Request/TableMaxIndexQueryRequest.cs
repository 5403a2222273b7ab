/*
 * Asks for a table's maximum index through SettNodeFuncTransferRequest with the real function id
 * 314962 and a RealFuncTimeOut of 10000. TableName is the only input, sent as table_name, and the
 * reply is typed as TableMaxIndexQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class TableMaxIndexQueryRequest : SettNodeFuncTransferRequest<TableMaxIndexQueryResponse>
    {
        public string TableName { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 314962;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_系统管理_表最大序号获取";
            }
        }

        /// <summary>
        /// Fixed 10000, the same value TableMaxRowCountQueryRequest uses.
        /// </summary>
        public override int RealFuncTimeOut
        {
            get
            {
                return 10000;
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("table_name",T2Type.S, this.TableName);
        }

        public override string ToString()
        {
            // Renders MenuId and TableName; a null TableName shows as an empty quoted value.
            System.Text.StringBuilder resultStrBuider = new System.Text.StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("\"TableName\":\"" + this.TableName + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
