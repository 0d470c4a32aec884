/*
 * Registers DataGeneratorProductInfo with the container as the single shared IProductInfo
 * instance.
 */
using Devart.SytaTor;
using Devart.Shell;
using App.ProductInfo;

namespace Devart.SytaTor.Studio
{
    class IocModuleRegistration : IIocModuleRegistration
    {
        #region IIocModuleRegistration Members

        public void Register(IIocContainerBuilder builder)
        {
            builder.RegisterSingletone<DataGeneratorProductInfo, IProductInfo>();
        }

        #endregion
    }
}
