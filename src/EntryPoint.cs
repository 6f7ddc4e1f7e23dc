// The C++/CLI entry Module1.main is lower-case; C# starts here.
static class EntryPoint
{
    private static int Main(string[] args) => Module1.main(args);
}
