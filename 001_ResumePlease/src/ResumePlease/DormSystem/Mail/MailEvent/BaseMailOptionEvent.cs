/*
 * Base class for typed mail option events. The registry creates an instance by type, the
 * non-generic Setup stores its config after checking that it is of type T, and Invoke passes the
 * call on to the subclass's OnInvoke.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    public abstract class BaseMailOptionEvent<T> : IMailOptionEvent where T : BaseMailOptionEventConfig
    {
        protected T config;

        protected abstract void OnInvoke();
        public abstract bool CanInvoke();

        public T Config => config;

        public virtual void Setup(T config)
        {
            this.config = config;
        }

        /// <summary>
        /// Invoke does not check CanInvoke itself.
        /// </summary>
        public void Invoke()
        {
            OnInvoke();
        }

        public void Setup(BaseMailOptionEventConfig config)
        {
            if (config is T baseMailOptionEventConfig)
            {
                this.config = baseMailOptionEventConfig;
            }
            else
            {
                throw new Exception("类型不对?");
            }
        }
    }
}
