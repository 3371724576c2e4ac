/*
 * A gift box that opens when the player touches it and can be closed again. A States machine
 * switches between StateClose and StateOpen and steps each Update: the first Player collider in
 * the trigger goes into guyOpen and opens the box, which calls the callback from
 * SetOpenCloseObjects with that collider and blinks the optional "open" sprite. OnCloseAgain sends
 * it back to closed. The sprites and callback come only from SetOpenCloseObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calretro.Game.State;
using Calretro.Game.Unit;
using System;

namespace Calretro.Game.Units.Boxs
{
	public class BoxGift : MonoBehaviour, IUnitRoot 
	{
		States state;

		Action<Collider2D> eventCallBoxOpen;

		GameObject sprite;
		SpriteRenderer spriteOpen;
		Collider2D guyOpen;
		bool closeAgain;

		public float blinkTime = 3;
		public float blinkFrameTime = 0.2f;
		public float blinkWaitStartTime = 1.2f;

		public bool IsActive {
			get;
			protected set;
		}

		#region ### UnitRootData ###

		public virtual Vector3 Direction {
			get {
				return Vector3.zero;
			}

			set {
			}
		}

		public virtual bool isJumped {
			get {
				return false;
			}
		}

		public virtual bool isShoots {
			get {
				return false;
			}
		}

		public virtual bool IsMoved {
			get {
				return false;
			}
		}

		public virtual bool IsGrounded {
			get {
				return false;
			}
		}

		public virtual GameObject gObject {
			get {
				return gameObject;
			}
		}

		#endregion

		public virtual void Start ()
		{

			state = new States (StateClose, true);
		}

		public void Update ()
		{
			if (state) 
			{
				state.Update ();	
			}
		}

		public void SetOpenCloseObjects (GameObject spr, Action<Collider2D> evtCallBox)
		{
			this.eventCallBoxOpen = evtCallBox;

			this.sprite = spr;

			// The open sprite is a sibling named "open"; without one, opening only hides the
			// closed sprite.
			Transform child = this.sprite.transform.parent.FindChild ("open");
			if (child != null) 
			{
				this.spriteOpen = child.GetComponent <SpriteRenderer> ();
			} else 
			{
				this.spriteOpen = null;
			}

			this.guyOpen = null;
			this.closeAgain = false;

			// A new machine restarts in the closed state, dropping any open state that was
			// running.
			state = new States (StateClose, true);
			IsActive = true;
		}

		protected virtual void ShowSpritesOpenBlink ()
		{
			if (this.eventCallBoxOpen != null) {
				eventCallBoxOpen (guyOpen);
			}

			StartCoroutine (BoxOpen ());
		}

		protected virtual void ShowSpritesClose ()
		{
			sprite.SetActive (true);
		}

		IEnumerator BoxOpen ()
		{
			sprite.SetActive (false);
			if (spriteOpen != null) {
				spriteOpen.gameObject.SetActive (true);
				spriteOpen.enabled = true;
			}

			// With the defaults the sprite toggles every 0.2 s until about 3 s pass, roughly 15
			// toggles; the do-while gives at least one toggle even when blinkTime is 0.
			yield return new WaitForSeconds (blinkWaitStartTime);

			float frameTime = 0;
			do {
				yield return new WaitForSeconds (blinkFrameTime);
				frameTime += blinkFrameTime;

				if (spriteOpen != null) 
				{
					spriteOpen.enabled = !spriteOpen.enabled;	
				}
			} while (frameTime < blinkTime);

			if (spriteOpen != null) 
			{
				spriteOpen.enabled = false;
				spriteOpen.gameObject.SetActive (false);
			}
		}

		public void OnTriggerEnter2D (Collider2D other)
		{
			string tag = other.tag;
			if (tag == "Player") {
				if (guyOpen == null) 
				{
					guyOpen = other;
				}
			}
		}

		public void OnCloseAgain ()
		{
			guyOpen = null;
			closeAgain = true;
			if (spriteOpen != null) {
				// Hides the open sprite even while it still blinks; ShowSpritesClose only turns the
				// closed sprite back on.
				spriteOpen.gameObject.SetActive (false);
			}
		}

		public virtual void OnResurrection ()
		{
			OnCloseAgain ();
		}

		#region ##### STATE ######
		protected virtual IEnumerator<bool> StateClose ()
		{
			this.IsActive = true;
			ShowSpritesClose ();
			while (true) 
			{
				if (guyOpen != null) 
				{
					state.SetState (StateOpen);
					break;
				} else 
				{
					yield return true;
				}
			}
		}

		protected virtual IEnumerator<bool> StateOpen () 
		{
			this.IsActive = false;
			ShowSpritesOpenBlink ();
			while (true) 
			{
				if (closeAgain) 
				{
					state.SetState (StateClose);
					break;
				} else 
				{
					yield return true;
				}
			}
			// These resets run in the step that switches back to closed, so opening again needs a
			// new player contact.
			guyOpen = null;
			closeAgain = false;
		}
		#endregion
	} // CLASS
}
