/*
 * Tells the play poster that its in-flight post completed, so it can send the next one; Data is
 * not read.
 */
using System.Collections.Generic;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpPlayResponseExecutable : JsonExecutable, IExecutable
	{
		[Inject]
		public PvpPlayPoster Poster
		{
			private get;
			set;
		}

		public new Dictionary<string, object> Data
		{
			get;
			set;
		}

		public void Execute()
		{
			Poster.HandlePostComplete();
		}
	}
}
