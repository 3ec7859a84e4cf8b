/*
 * Names two JSON configuration kinds, project info and build parameters, numbered 0 and 1.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace AMConfigsParser
{
	public enum TypeJson
	{
		ProjectInfo = 0,
		BuildParams = 1
	}
}
