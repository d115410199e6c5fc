/*
 * Every member is get-only and never set, so Index is 0 and Controller and Name are null.
 */
using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class PovController : IControllerPOV
	{
		public int Index
		{
			get;
		}
		public IController Controller
		{
			get;
		}
		public string Name
		{
			get;
		}
		public void Update()
		{
		}
	}
}
