/*
 * Declares a lookup that gives the behavior node for an interned name.
 */
using ni.utils.str;

namespace Emotions{
public interface ITreeLibrary{
	BehaviorNode Find(Str name);
}
}
