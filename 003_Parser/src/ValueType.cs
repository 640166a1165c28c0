/*
 * A grammar symbol's semantic value on the parser's value stack; each action uses whichever fields
 * fit.
 */
using System;

namespace Parser
{
  public struct ValueType
  {
    public Object D;
    public String S;
    public Boolean B;
    public Ralnotec.TOperation Op;
    public Object O;
    public Ralnotec.Instruction Inst;
    public Token Token;
  }
}
