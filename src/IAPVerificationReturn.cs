/*
 * Carries one product's id, result flag and exception text.
 */
using System;
using UnityEngine;


public class IAPVerificationReturn{
	public string ProductId;
	public bool Result;
	public string Exception;
}
