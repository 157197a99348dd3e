// Stand-in for AOFL Promises V1 (the library is not available here): promises that are resolved and report their state.
using AOFL.Promises.V1.Interfaces;
using AOFL.Promises.V1.States;

namespace AOFL.Promises.V1.States
{
    public enum PromiseState { Pending, Resolved, Rejected }
}

namespace AOFL.Promises.V1.Interfaces
{
    public interface IPromise
    {
        PromiseState State { get; }
        void Resolve();
    }

    public interface IPromise<T>
    {
        void Resolve(T value);
    }
}

namespace AOFL.Promises.V1.Core
{
    public class Promise : IPromise
    {
        public PromiseState State { get; private set; }

        public void Resolve() => State = PromiseState.Resolved;

        public static IPromise Resolved()
        {
            var p = new Promise();
            p.Resolve();
            return p;
        }
    }

    public class Promise<T> : IPromise<T>
    {
        T m_Value;
        PromiseState m_State;

        public void Resolve(T value) { m_Value = value; m_State = PromiseState.Resolved; }
    }
}
