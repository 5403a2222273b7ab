/*
 * Wraps a call to another function inside the fixed function 300915. Subclasses name the real
 * function through RealFuncId and RealFuncName and supply its fields through AddFuncParams, while
 * this class seals FunctionNo and AddParams. AddParams writes the routing fields, packs the
 * operator fields plus the subclass fields into a separate inner buffer kept in realFuncParam,
 * then appends that buffer as binary together with a checksum built from it.
 */
using TORREBEX.Communication;
using PELVORIO.Framework;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public abstract class SettNodeFuncTransferRequest<T> : BusinessRequest<T> where T : IResponse, new()
    {
        /// <summary>
        /// Holds the inner packed parameters. It is null until AddParams runs and is replaced only
        /// when the inner pack has content.
        /// </summary>
        private byte[] realFuncParam = null;

        public int TargetSystemId { get; set; }

        public int TargetSubSystemId { get; set; }

        /// <summary>
        /// Routing defaults are a single-space node name, access flag '1' and call mode '0', each
        /// sent as is and also hashed into the checksum.
        /// </summary>
        public string TargetNodeName { get; set; } = " ";

        public char CheckAccessFlag { get; set; } = '1';

        public char CallMode { get; set; } = '0';

        public abstract int RealFuncId { get; }

        public abstract string RealFuncName { get; }

        protected abstract void AddFuncParams(IT2Packer packer);

        public virtual int RealFuncTimeOut
        {
            get
            {
                // 60000 unless a subclass overrides it, and both the packed RealFuncTimeOut field
                // and the checksum read this property.
                return 60 * 1000;
            }
        }

        public string InternalCheckSum
        {
            get
            {
                // Joins fifteen values with '|', where the constants 1 and 4 match the user_type
                // and op_entrust_way that AddPublicFields sends. With default routing the text
                // ends "| |60000|1|0".
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                var op = PelvorioContext.CurrOpeartor;
                str.Append(op.OperatorBranch + "|");
                str.Append(op.OperatorNo + "|");
                str.Append("1|");
                str.Append(op.OperatorPassword + "|");
                str.Append(SettleDomainContext.MacStation + "|");
                str.Append("4|");
                str.Append(MenuId + "|");
                str.Append(RealFuncId + "|");
                str.Append(RealFuncName + "|");
                str.Append(TargetSystemId + "|");
                str.Append(TargetSubSystemId + "|");
                str.Append(TargetNodeName + "|");
                str.Append(RealFuncTimeOut + "|");
                str.Append(CheckAccessFlag + "|");
                str.Append(CallMode);
                string publicCheckSum = SettleDomainContext.HashTransfer(str.ToString());
                // Uses HashEmpty when realFuncParam is still null, that is, when this property is
                // read before AddParams has run.
                string paramCheckSum = realFuncParam == null ? SettleDomainContext.HashEmpty : SettleDomainContext.HashTransfer(realFuncParam);
                str.Clear();
                // The result is "02" followed by the header hash and then the parameter hash, with
                // no separator.
                str.Append("02");
                str.Append(publicCheckSum);
                str.Append(paramCheckSum);
                return str.ToString();
            }
        }
        public sealed override int FunctionNo => 300915;
        protected sealed override void AddParams(IT2Packer packer)
        {
            packer.AddField("RealFuncId", SysHeadDefine.T_INT, RealFuncId);
            packer.AddField("RealFuncName", SysHeadDefine.T_STRING, RealFuncName);
            packer.AddField("TargetSystemId", SysHeadDefine.T_INT, TargetSystemId);
            packer.AddField("TargetSubSystemId", SysHeadDefine.T_INT, TargetSubSystemId);
            packer.AddField("TargetNodeName", SysHeadDefine.T_STRING, TargetNodeName);
            packer.AddField("RealFuncTimeOut", SysHeadDefine.T_INT, RealFuncTimeOut);
            packer.AddField("CheckAccessFlag", SysHeadDefine.T_CHAR, CheckAccessFlag);
            packer.AddField("CallMode", SysHeadDefine.T_CHAR, CallMode);
            using (var innerPacker = new T2Packer())
            {
                innerPacker.BeginPack();
                AddPublicFields(innerPacker);
                AddFuncParams(innerPacker);
                innerPacker.EndPack();
                // An empty inner pack leaves realFuncParam as it was, and the null check below
                // then substitutes PackEmpty.
                if (innerPacker.PackerLength > 0)
                {
                    realFuncParam = innerPacker.PackerBuffer;
                }
            }
            if (realFuncParam == null)
            {
                realFuncParam = SettleDomainContext.PackEmpty;
            }
            packer.AddField("RealFuncParam", SysHeadDefine.T_BINARY, realFuncParam.Length, realFuncParam);
            // Must follow the assignment of realFuncParam above, or the checksum would hash
            // HashEmpty instead of the packed parameters.
            packer.AddField("InternalCheckSum", SysHeadDefine.T_STRING, InternalCheckSum);
        }

        /// <summary>
        /// Writes the operator identity into the inner buffer ahead of the subclass fields, with
        /// function_id set to RealFuncId rather than 300915.
        /// </summary>
        protected void AddPublicFields(IT2Packer packer)
        {
            var op = PelvorioContext.CurrOpeartor;
            packer.AddField("op_branch_no", SysHeadDefine.T_INT, op.OperatorBranch);
            packer.AddField("operator_no", SysHeadDefine.T_INT, op.OperatorNo);
            packer.AddField("user_type", SysHeadDefine.T_CHAR, '1');
            packer.AddField("op_password", SysHeadDefine.T_STRING, op.OperatorPassword);
            packer.AddField("op_station", SysHeadDefine.T_STRING, SettleDomainContext.MacStation);
            packer.AddField("op_entrust_way", SysHeadDefine.T_CHAR, '4');
            packer.AddField("menu_id", SysHeadDefine.T_INT, MenuId);
            packer.AddField("function_id", SysHeadDefine.T_INT, RealFuncId);
        }
    }
}
