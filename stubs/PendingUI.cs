// Placeholder until the UI/animation part is written.
using System;
namespace UnityEngine { public class Animator : Behaviour { internal static void StepAll(float dt) { } } }
namespace UnityEngine.Events
{
    public abstract class UnityEventBase { internal abstract UnityEventBase CopyFor(Func<Delegate, Delegate> map); }
}
namespace DG.Tweening { public static class DOTween { internal static void Step(float dt) { } } }
