namespace Melbenex.Tama.Compiler.MSBuild {
	using System;
	using System.IO;
	using System.Security;

	using Microsoft.Build.Framework;
	using Microsoft.Build.Utilities;

	/// <summary>
	/// Retrieves the workspace directory from a path to the Simulink-subsystem
	/// </summary>
	public sealed class RetrieveWorkspace : Task {
		/// <summary>
		/// Sets the path to the Simulink subsystem containing Tama-blocks
		/// </summary>
		[Required]
		public string Path { get; set; }

		/// <summary>
		/// Gets the resolved workspace directory
		/// </summary>
		[Output]
		public string WorkspaceDirectory { get; private set; }

		void LogVerbose(string message) {
			this.Log.LogMessage(MessageImportance.Normal, message);
		}

		/// <summary>
		/// Retrieves the nearest workspace directory from the path.
		/// A workspace directory must contain a file ending with .TAMws.
		/// </summary>
		/// <returns>True, if no critical errors occurred</returns>
		public override bool Execute() {
			// Output stays null when the path is missing or no workspace is found; neither case is
			// logged as an error.
			WorkspaceDirectory = null;
			var path = this.Path;

			if (path != null) {
				DirectoryInfo dir;
				// A file path starts the search in its folder, a folder path in that folder
				// itself.
				if (File.Exists(path)) {
					try {
						dir = new FileInfo(path).Directory;
					} catch (SecurityException e) {
						dir = null;
						this.Log.LogErrorFromException(e);
					} catch (System.UnauthorizedAccessException e) {
						dir = null;
						this.Log.LogErrorFromException(e);
					} catch (PathTooLongException e) {
						dir = null;
						this.Log.LogErrorFromException(e);
					}
				} else if (Directory.Exists(path)) {
					try {
						dir = new DirectoryInfo(path);
					} catch (SecurityException e) {
						dir = null;
						this.Log.LogErrorFromException(e);
					} catch (PathTooLongException e) {
						dir = null;
						this.Log.LogErrorFromException(e);
					}
				} else {
					dir = null;
				}

				if (dir != null) {
					// Walks up to the root; the first folder that holds a .TAMws file is the
					// result.
					do {
						try {
							if (dir.GetFiles("*.TAMws", SearchOption.TopDirectoryOnly).Length != 0) {
								WorkspaceDirectory = dir.FullName;
							} else {
								dir = dir.Parent;
							}
						} catch (SecurityException e) {
							// An access or lookup failure ends the search and fails the task
							// through the logged error.
							dir = null;
							this.Log.LogErrorFromException(e);
						} catch (DirectoryNotFoundException e) {
							dir = null;
							this.Log.LogErrorFromException(e);
						}
					} while (WorkspaceDirectory == null && dir != null);
				}
			}

			return !Log.HasLoggedErrors;
		}
	}
}
