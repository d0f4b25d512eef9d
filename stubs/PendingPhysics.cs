// Placeholder until the physics part is written.
namespace UnityEngine
{
    public static class Physics2D { internal static void Simulate(float dt) { } }
    public class Rigidbody : Component { internal static void Simulate(float dt) { } }
}
