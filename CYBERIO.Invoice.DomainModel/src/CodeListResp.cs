/*
 * Carries the list of Bank records returned by a code-list lookup.
 */
using System.Collections.Generic;

namespace CYBERIO.Invoice
{
	public class CodeListResp
	{
		public List<Bank> Banks { get; set; }
	}
}
