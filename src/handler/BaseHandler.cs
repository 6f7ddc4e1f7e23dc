namespace handler
{
    // A command built by arg.Parser; the call operator runs it.
    public interface BaseHandler
    {
        bool op_FunctionCall();
    }
}
