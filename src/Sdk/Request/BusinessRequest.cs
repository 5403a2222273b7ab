/*
 * Base for requests that carry a fixed function number and a menu id. InitParams checks the menu
 * id, packs it, and then lets the subclass append its own fields.
 */
using TORREBEX.Communication;
using PELVORIO.Wpf.Core.Sdk;
using System;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public abstract class BusinessRequest<T> : IRequest<T> where T : IResponse, new()
    {
        public abstract int FunctionNo { get; }

        /// <summary>
        /// 子类须添加自定义请求参数
        /// </summary>
        protected abstract void AddParams(IT2Packer packer);

        /// <summary>
        /// 菜单号
        /// </summary>
        public int MenuId { get; set; }

        public void InitParams(IT2Packer packer)
        {
            // A MenuId of 0, the int default when nothing assigned it, throws ArgumentException
            // before anything is packed.
            if (this.MenuId == 0)
                throw new ArgumentException("菜单号不能为空", "MenuId");

            // menu_id goes in first as an 'I' field, ahead of every field the subclass adds.
            packer.AddField("menu_id", 'I', this.MenuId);
            this.AddParams(packer);
        }
    }
}
