// Placeholder until the EZ GUI example is written.
static class UiExample { public static void Run() { } }
