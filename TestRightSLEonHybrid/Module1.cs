/*
 * Brings the X# runtime up and down around Start. InitRuntime sets the runtime state and dialect,
 * then runs each library's Init1 in a fixed order, then the application's own init procedures, and
 * VOGUIClasses Init3 last. Any failure is rethrown wrapped, with the original as the inner
 * exception. ShutdownRuntime calls each library's Exit in the same order and then the
 * application's exit procedures.
 */
#pragma warning disable 108, 162, 219
using global::XSharp;

internal static class Module1 {

    // INIT PROCEDURE section
    internal static void InitRuntime() {
        try {
            // AppModule points at this executable's module, taken from the type that holds Start.
            RuntimeState.AppModule = typeof(global::TestRightSLEonHybrid.Exe.Functions).Module;
            RuntimeState.CompilerOptionOVF = false;
            RuntimeState.CompilerOptionVO11 = false;
            RuntimeState.CompilerOptionVO13 = false;
            RuntimeState.CompilerOptionFox2 = false;
            RuntimeState.Dialect = XSharpDialect.Vulcan;
            global::VOGUIClasses.Functions.Init1();
            global::VORDDClasses.Functions.Init1();
            global::vorightSLE.Functions.Init1();
            global::VOSystemClasses.Functions.Init1();
            global::XSharp.RT.Functions.Init1();
            global::XSharp.VO.Functions.Init1();
            global::TestRightSLEonHybrid.Exe.Functions.RunInitProcedures();
            global::VOGUIClasses.Functions.Init3();
        }
        catch (global::System.Exception e) {
            throw new global::System.Exception("Error when executing code in INIT procedure(s)", e);
        }
    }

    // EXIT PROCEDURE section
    internal static void ShutdownRuntime() {
        global::VOGUIClasses.Functions.Exit();
        global::VORDDClasses.Functions.Exit();
        global::vorightSLE.Functions.Exit();
        global::VOSystemClasses.Functions.Exit();
        global::XSharp.RT.Functions.Exit();
        global::XSharp.VO.Functions.Exit();
        global::TestRightSLEonHybrid.Exe.Functions.RunExitProcedures();
    }
}
