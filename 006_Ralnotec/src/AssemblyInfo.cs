using System.Runtime.CompilerServices;

// The parser builds the engine's nodes and reads their internal members (VarPointer.Variable, CallFunction.FunctionUniqueName).
[assembly: InternalsVisibleTo("Parser")]
