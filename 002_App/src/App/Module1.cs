#pragma warning disable 108, 162, 219
using global::XSharp;

internal static class Module1 {

    // INIT PROCEDURE section
    internal static void InitRuntime() {
        try {
            RuntimeState.AppModule = typeof(global::TestRightSLEonHybrid.Exe.Functions).Module;
            RuntimeState.CompilerOptionOVF = false;
            RuntimeState.CompilerOptionVO11 = false;
            RuntimeState.CompilerOptionVO13 = false;
            RuntimeState.CompilerOptionFox2 = false;
            RuntimeState.Dialect = XSharpDialect.Vulcan;
            global::VOGUIClasses.Functions.__n9f7b49565799606c48825301();
            global::VORDDClasses.Functions.__n9f7b49565799606c48825301();
            global::vorightSLE.Functions.__n9f7b49565799606c48825301();
            global::VOSystemClasses.Functions.__n9f7b49565799606c48825301();
            global::XSharp.RT.Functions.__n9f7b49565799606c48825301();
            global::XSharp.VO.Functions.__n9f7b49565799606c48825301();
            global::TestRightSLEonHybrid.Exe.Functions.RunInitProcedures();
            global::VOGUIClasses.Functions.__nb48c829099b42095ad405f29();
        }
        catch (global::System.Exception e) {
            throw new global::System.Exception("Error when executing code in INIT procedure(s)", e);
        }
    }

    // EXIT PROCEDURE section
    internal static void ShutdownRuntime() {
        global::VOGUIClasses.Functions.__n8d3551ed425ab232d0c4330b();
        global::VORDDClasses.Functions.__n8d3551ed425ab232d0c4330b();
        global::vorightSLE.Functions.__n8d3551ed425ab232d0c4330b();
        global::VOSystemClasses.Functions.__n8d3551ed425ab232d0c4330b();
        global::XSharp.RT.Functions.__n8d3551ed425ab232d0c4330b();
        global::XSharp.VO.Functions.__n8d3551ed425ab232d0c4330b();
        global::TestRightSLEonHybrid.Exe.Functions.RunExitProcedures();
    }
}
