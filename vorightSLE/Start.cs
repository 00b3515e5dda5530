/*
 * Supplies RunInitProcs, which only calls vorightSLE.Functions.DoNothing.
 */
using XSharp;

internal static class Module1 {
    public static void RunInitProcs() => vorightSLE.Functions.DoNothing();
}
