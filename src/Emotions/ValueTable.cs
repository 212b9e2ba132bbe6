using System.Collections.Generic;

namespace Emotions{
/// <summary>
/// A table of values by key. A key it doesn't hold, and a null key, read default(V), so a missing
/// relation is null and a missing action or consequence reads 0.
/// </summary>
public class ValueTable<K,V>:IEnumerable<KeyValuePair<K,V>>{
	private readonly Dictionary<K,V> myValues=new Dictionary<K,V>();

	public void Add(K key,V value){
		myValues[key]=value;
	}

	public V Get(K key){
		V value;
		if(key==null||!myValues.TryGetValue(key,out value)){
			return default(V);
		}
		return value;
	}

	public IEnumerator<KeyValuePair<K,V>> GetEnumerator(){
		return myValues.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator(){
		return GetEnumerator();
	}
}
}
