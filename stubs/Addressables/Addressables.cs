// Stand-in for the Addressables package: LoadAssetsAsync<T>(label) returns every asset of type T under
// data/<label>/ (read with AssetReader.LoadAll), calling the callback once per asset. The operation
// completes at once; a failure sets Status Failed and goes to ResourceManager.ExceptionHandler.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            var op = new LoadOperation { debugName = $"LoadAssetsAsync<{typeof(TObject).Name}>({key})" };
            try
            {
                if (!typeof(Object).IsAssignableFrom(typeof(TObject)))
                    throw new ArgumentException($"{typeof(TObject).Name} is not an asset type");
                var loadAll = typeof(AssetReader).GetMethod(nameof(AssetReader.LoadAll)).MakeGenericMethod(typeof(TObject));
                var assets = (IList<TObject>)loadAll.Invoke(null, new object[] { key.ToString() });
                // Callbacks and completion happen before this method returns, and the handle is
                // already done. In the real package the load runs asynchronously and the handle is
                // usually not done when the call returns.
                foreach (var asset in assets) callback?.Invoke(asset);
                op.result = assets;
                op.status = AsyncOperationStatus.Succeeded;
            }
            catch (Exception e)
            {
                op.exception = e is TargetInvocationException { InnerException: { } inner } ? inner : e;
                op.status = AsyncOperationStatus.Failed;
                ResourceManager.ExceptionHandler?.Invoke(new AsyncOperationHandle(op), op.exception);
            }
            return new AsyncOperationHandle<IList<TObject>>(op);
        }
    }
}

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        /// <summary>Called with the handle and the exception of each failed operation.</summary>
        public static Action<AsyncOperationHandle, Exception> ExceptionHandler { get; set; }
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    internal sealed class LoadOperation
    {
        public string debugName;
        public AsyncOperationStatus status;
        public object result;
        public Exception exception;
    }

    public struct AsyncOperationHandle
    {
        private readonly LoadOperation m_Op;

        internal AsyncOperationHandle(LoadOperation op) => m_Op = op;

        public string DebugName => m_Op?.debugName ?? "InvalidHandle";
    }

    public struct AsyncOperationHandle<TObject>
    {
        private readonly LoadOperation m_Op;

        internal AsyncOperationHandle(LoadOperation op) => m_Op = op;

        public AsyncOperationStatus Status => m_Op?.status ?? AsyncOperationStatus.None;
        public bool IsDone => m_Op != null && m_Op.status != AsyncOperationStatus.None;
        /// <summary>
        /// Reports only 0 or 1 in this stub, whereas the real handle reports fractional progress
        /// while loading.
        /// </summary>
        public float PercentComplete => IsDone ? 1f : 0f;
        public TObject Result => m_Op?.result is TObject r ? r : default;
        public Exception OperationException => m_Op?.exception;
    }
}
