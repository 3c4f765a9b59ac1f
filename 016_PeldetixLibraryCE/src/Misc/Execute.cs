/*
 * Declares a parameterless delegate with no return value, the action type that
 * StateMachine.AddTransition takes.
 */
namespace Peldetix.Library.CE.Misc {

    public delegate void Execute();
}
