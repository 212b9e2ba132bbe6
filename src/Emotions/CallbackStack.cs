/*
 * Keeps a stack of parameterless callbacks and, on each update, runs only the one on top, doing
 * nothing when the stack is empty.
 */
using System.Collections.Generic;

namespace Emotions{
public class CallbackStack {

	public delegate void UpdateCallback();

	private Stack<UpdateCallback> stack;
	
	public CallbackStack() {
		stack = new Stack<UpdateCallback>();
	}

	public void update()
	{
		UpdateCallback currentState=Peek();
		if(currentState!=null){
			currentState();
		}
	}

	public UpdateCallback Pop() {
		return stack.Pop();
	}

	public void Push(UpdateCallback state) {
		// A callback equal to the current top is not pushed a second time.
		if (this.Peek() != state) {
			stack.Push(state);
		}
	}

	public UpdateCallback Peek() {
		if (stack.Count > 0) {
			return stack.Peek ();
		}
		return null;
	}

	public void Replace(UpdateCallback state)
	{
		Pop();
		Push(state);
	}
}
}
