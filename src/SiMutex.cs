/*
 * A single lock held by one owner object. Lock fails while locked, and Unlock called by a
 * different owner is ignored.
 */
using System;

public class SiMutex {
	private bool locked;
	private Object owner;
	public SiMutex(){
		locked = false;
		owner = null;
	}

	public bool Lock(Object owner){
		if (locked)
			return false;

		if (this.owner != null && !this.owner.Equals(owner))
			return false;

		this.owner = owner;
		// Owners are compared with Equals.
		return locked = true;
	}

	public void Unlock(Object owner){
		if (this.owner != null && !this.owner.Equals(owner)) 
			return;
		this.owner = null;
		locked = false;
	}

	public bool IsOwner(Object obj){
		return owner != null && owner.Equals(obj);
	}
}
