// Stand-in for the maker's framework (ni.utils.str), written from its callers in src/: an interned
// text token, so that the same text always gives the same instance, compared by reference.
using System.Collections.Generic;

namespace ni.utils.str{
public class Str{
	private static readonly Dictionary<string,Str> ourTable=new Dictionary<string,Str>();
	public static readonly Str Empty=create("");
	private readonly string myText;

	private Str(string text){
		myText=text;
	}

	public static Str create(string text){
		lock(ourTable){
			Str str;
			if(!ourTable.TryGetValue(text,out str)){
				str=new Str(text);
				ourTable.Add(text,str);
			}
			return str;
		}
	}

	public override string ToString(){
		return myText;
	}
}
}
