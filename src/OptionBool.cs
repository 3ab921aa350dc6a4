using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Primate.Management {
	public class OptionBool {
		public bool Value { get; set; }
	}
}
