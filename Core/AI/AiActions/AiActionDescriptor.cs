/*
 * Declares the pooled base type for queued AI actions: each descriptor names its executor type,
 * returns itself to a pool and describes itself for debugging.
 */
using BravoNor.Engine;
using System;

namespace BravoNor.Core.AI.AiActions
{
    public abstract class AiActionDescriptor : Poolable
    {
        public abstract void HandleReturnToPool(InstanceManager instanceManager);
        public abstract Type GetExecutorType();
        public abstract string ToDebugString();
    }
}
