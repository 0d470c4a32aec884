using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Base of a database provider's data generation module. The shell attaches it and puts the
    /// provider's IoC registrations into the container of <see cref="Provider"/>.
    /// </summary>
    public abstract class DgModule : IProviderModule
    {
        private readonly Guid provider;

        protected DgModule(Guid provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// The id of the database provider whose container the module uses.
        /// </summary>
        public Guid Provider
        {
            get { return provider; }
        }

        /// <summary>
        /// Attaches the module to the shell; a provider module registers its generators here.
        /// </summary>
        public virtual void Attach()
        {
        }
    }
}
