using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Xml.XPath;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using Eldalix.VisionAPI;

namespace Eldalix.EverestAPI
{
    // Extend the web server functionality to support the Everest specific request
    // messages.
    public partial class MyHttpServer : HttpServer
	{
        public override void handleGETRequest(HttpProcessor p) 
		{
			// Tracing.
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Received: " + p.http_url + ", Method: GET");

			// App inst id variables.
			string strAppInstId = "";
			bool contains_string_query = false;

			// Check if the ?AppInstId= string query is present.  If is, the AppInstId is passed via that method
			// instead of through the GET request header (this is used for iOS and Android apps).
			if(p.http_url.Contains("?AppInstId=")) 
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Request contains AppInstId string query");

				// Get the AppInstId out of the string query.
				strAppInstId = p.http_url.Substring(p.http_url.IndexOf("?AppInstId="), p.http_url.Length - p.http_url.IndexOf("?AppInstId="));
				strAppInstId = strAppInstId.Replace("?AppInstId=", "");

				// Set the flag indicating that the ?AppInstId= string query is present with the request.
				contains_string_query = true;

				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "AppInstId received via string query: " + strAppInstId);
			}

			#region /connect/

			// Handle the /connect request.
			if(p.http_url.Equals("/connect") || (p.http_url.Contains("/connect") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /connect");

				// Variable for holding the incoming AppInstId.
				string proposedAppInstId = "";

				// Get the proposed appinstid from the string query or the header.
				if (contains_string_query)
				{
					proposedAppInstId = strAppInstId;
				}
				else
				{
					proposedAppInstId = (string)p.httpHeaders["APPINSTID"];
				}

				// Check if strict connection is enabled.
				if (EverNextRef.StrictConnectionEnabled)
				{
					// Make sure the the AppInstId in the header matches the previously set AppInstId.
					if (EverNextRef.ExplictAppInstId == proposedAppInstId)
					{
						// Check if a device is already connected.
						if (EverNextRef.CurrentDeviceId == 0) 
						{
							bool bTrackDetected = false;
							Int16 iTrials = 0;
							NativeDevice lastDetectedDevice = new NativeDevice();

							// Begin scan retries.  Retry 20 times in case a power off or some other form of disconnect
							// occurred between the engine startup and this connect call.
							do 
							{
								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking for available devices.");

								// Get a list of attached devices.
								NativeDeviceList ndlDeviceList = VisionAPIClass.VxApiVApiGetDeviceList();

								// Iterate through the device list.
								for (int i=0; i < ndlDeviceList.devices.Length; i++)
								{
									// If a device is found, cache its device information.
									if (ndlDeviceList.devices[i].Connected)
									{
										// Force select the device found in the list.
										if (VisionAPIClass.VxApiVApiSelectDevice(ndlDeviceList.devices[i].DeviceSerialNumber, ndlDeviceList.devices[i].DeviceType) == 0)
										{
											// Cache some properties.
											lastDetectedDevice = ndlDeviceList.devices[i];
											EverNextRef.CurrentDeviceType = (DeviceType)ndlDeviceList.devices[i].DeviceType;

											// Set the device detetected flag to true.
											bTrackDetected = true;
										}
									}

									// Break if a device was detected.
									if (bTrackDetected)  { break; }
								}

								// If no device was detected, wait 500 ms.
								if (!bTrackDetected)
								{
									// Wait 500 ms.
									Thread.Sleep(500);
									iTrials++;
								}
							}
							while (iTrials != 20 && !bTrackDetected);

							// Check if a device is attached.
							if (bTrackDetected)
							{
								// Connect to the device.
								int iSetupDeviceResult = VisionAPIClass.VxApiStartup(lastDetectedDevice.DeviceSerialNumber, lastDetectedDevice.DeviceID);

								// Check if the setup was successful.
								if (iSetupDeviceResult != 0) 
								{
									// Set the current device id.
									EverNextRef.CurrentDeviceId = iSetupDeviceResult;

									// Cache the new app inst id.
									EverNextRef.AppInstId = proposedAppInstId;

									// Wait for the device to reach an online state.
									while (VisionAPIClass.VxApiGetDeviceState(1) != DeviceState.deviceOnline) 
									{
										// Let's sleep.
										Thread.Sleep(250);
									}

									// Get the default parameters and set them on the device connected.
									using (StreamReader sr = new StreamReader(GetEverestPath() + dirslash + "DefaultParameters.xml"))
									{
										try 
										{
											// Read the file into a string.
											string strDefaultDevStartupConfig = sr.ReadToEnd();

											// Get the parameters.																 				
											ParseXMLConfigurationInputChecks(strDefaultDevStartupConfig);

											// Before here check for any printer parameters in the configuration string.
											if (EverNextRef.PrintEnabled || EverNextRef.PrintArea2Enabled || EverNextRef.PrintArea3Enabled || EverNextRef.PrintArea4Enabled)
											{
												EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.enable;
											}

											// Set the parameters.
											VisionAPIClass.VxApiChangeParameters(1);

											// Set sorter specific parameters.
											SetSorterParameters();

											// Check for A100.
											if (EverNextRef.CurrentDeviceType == Eldalix.VisionAPI.DeviceType.RDM_A100)
											{
												EverNextRef.CurrentDeviceParameters.EnableMicr = false;
											}

											// Sabre franking.
											if (EverNextRef.CurrentDeviceType == DeviceType.RDM_SABRE)
											{
												if (EverNextRef.FrankingEnabled && EverNextRef.FrankingFront1)
												{
													EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format |= Eldalix.VisionAPI.ImageFormat.header;
												}

												if (EverNextRef.FrankingEnabled && EverNextRef.FrankingFront2)
												{
													EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format |= Eldalix.VisionAPI.ImageFormat.header;
												}
											}

											// Try to set the configuration.
											int iCheckParams = VisionAPIClass.VxApiSetDeviceParameters(1, EverNextRef.CurrentDeviceParameters);

											// Set the data needed for processing.
											EverNextRef.SetDataNeededForDocs();

											// Check if the parameters failed to set.
											if (iCheckParams == functionfailed)
											{
												// Tracing.
												Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure setting default device parameters.");
											}

											// Check if in hand mode.
											if (EverNextRef.CurrentDeviceParameters.FeedMode == FeedingMode.inHand)
											{
												// We only want this for the A200/A200 Lite, any other type and this will fail.
												if (EverNextRef.CurrentDeviceType == DeviceType.RDM_SN200 || 
													EverNextRef.CurrentDeviceType == DeviceType.RDM_SN200_Lite)
												{
													// Set the hand drop delay parameter.
													VisionAPIClass.VxApiSetHandDropDly(1, EverNextRef.HandDropDelay);
												}
											}

											// Cause the device to enter the online mode.
											VisionAPIClass.VxApiOnline(1);
										}
										catch (Exception e)
										{
											// Tracing.
											Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure setting default device parameters.  Exception: " + e.Message + ".  Trace: " + e.StackTrace);
										}
									}

									// Reset the config string.
									EverNextRef.ConfigStringParameters = "";

									// Write the header.
									p.writeSuccess("text/xml");

									// Write the device information XML to the stream.
									p.outputStream.Write(EverNextRef.DeviceInformationXml);
								}
								else
								{
									// Write failure.
									p.writeFailure(599, "Unknown error.");
									p.outputStream.Write("Startup of device failed.");
									p.outputStream.BaseStream.Flush();
								}
							} 
							else 
							{
								// Write failure.
								p.writeFailure(513, "No device attached.");
								p.outputStream.Write("A device was not found connected to the system.");
								p.outputStream.BaseStream.Flush();

								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "A device was not found connected to the system.");

								// Free the library from memory.
								VisionAPIClass.VxApiFreeLibrary();
							}
						}
						else
						{
							// Send back the device information.
							p.writeSuccess("text/xml");
							p.outputStream.Write(EverNextRef.DeviceInformationXml);

							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "The same appinstid is already connected.");
						}
					}
					else
					{
						// Write failure.
						p.writeFailure(512, "Invalid application instance ID.");
						p.outputStream.Write("Engine requires a specific application instance ID to connect.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invalid appinstid.  Strict connection is enabled.");
					}
				}
				// Make sure the device isn't already online with the same app inst id.
				else if (EverNextRef.CurrentDeviceId == 1 && EverNextRef.AppInstId == proposedAppInstId)
				{
					// Send back the device information.
					p.writeSuccess("text/xml");
					p.outputStream.Write(EverNextRef.DeviceInformationXml);
				}
				// Make sure the appinstid is not blank.
				else if (EverNextRef.AppInstId == "" && proposedAppInstId != "")
				{
					bool bTrackDetected = false;
					Int16 iTrials = 0;
					NativeDevice lastDetectedDevice = new NativeDevice();

					// Begin scan retries.  Retry 20 times in case a power off or some other form of disconnect
					// occurred between the engine startup and this connect call.
					do 
					{
						// Get a list of attached devices.
						NativeDeviceList ndlDeviceList = VisionAPIClass.VxApiVApiGetDeviceList();

						// Iterate through the device list.
						for (int i=0; i < ndlDeviceList.devices.Length; i++)
						{
							// If a device is found, cache its device information.
							if (ndlDeviceList.devices[i].Connected)
							{
								// Force select the device found in the list.
								if (VisionAPIClass.VxApiVApiSelectDevice(ndlDeviceList.devices[i].DeviceSerialNumber, ndlDeviceList.devices[i].DeviceType) == 0)
								{
									// Cache some properties.
									lastDetectedDevice = ndlDeviceList.devices[i];
									EverNextRef.CurrentDeviceType = (DeviceType)ndlDeviceList.devices[i].DeviceType;

									// Set the device detetected flag to true.
									bTrackDetected = true;
								}
							}

							// Break if a device was detected.
							if (bTrackDetected)  { break; }
						}

						// If no device was detected, wait 500 ms.
						if (!bTrackDetected)
						{
							// Wait 500 ms.
							Thread.Sleep(500);
							iTrials++;
						}
					}
					while (iTrials != 20 && !bTrackDetected);

					// Check if a device is attached.
					if (bTrackDetected)
					{
						// Connect to the device.
						int iSetupDeviceResult = VisionAPIClass.VxApiStartup(lastDetectedDevice.DeviceSerialNumber, lastDetectedDevice.DeviceID);

						// Check if the setup was successful.
						if (iSetupDeviceResult != 0) 
						{
							// Set the current device id.
							EverNextRef.CurrentDeviceId = iSetupDeviceResult;

							// Cache the new app inst id.
							EverNextRef.AppInstId = proposedAppInstId;

							// Wait for the device to reach an online state.
							while (VisionAPIClass.VxApiGetDeviceState(1) != DeviceState.deviceOnline) 
							{
								// Let's sleep.
								Thread.Sleep(250);
							}

							// Get the default parameters and set them on the device connected.
							using (StreamReader sr = new StreamReader(GetEverestPath() + dirslash + "DefaultParameters.xml"))
							{
								try 
								{
									// Read the file into a string.
									string strDefaultDevStartupConfig = sr.ReadToEnd();

									// Get the parameters.																 				
									ParseXMLConfigurationInputChecks(strDefaultDevStartupConfig);

									// Before here check for any printer parameters in the configuration string.
									if (EverNextRef.PrintEnabled || EverNextRef.PrintArea2Enabled || EverNextRef.PrintArea3Enabled || EverNextRef.PrintArea4Enabled)
									{
										EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.enable;
									}

									// Set the parameters.
									VisionAPIClass.VxApiChangeParameters(1);

									// Set sorter specific parameters.
									SetSorterParameters();

									// Check for A100.
									if (EverNextRef.CurrentDeviceType == Eldalix.VisionAPI.DeviceType.RDM_A100)
									{
										EverNextRef.CurrentDeviceParameters.EnableMicr = false;
									}

									// Sabre franking.
									if (EverNextRef.CurrentDeviceType == DeviceType.RDM_SABRE)
									{
										if (EverNextRef.FrankingEnabled && EverNextRef.FrankingFront1)
										{
											EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format |= Eldalix.VisionAPI.ImageFormat.header;
										}

										if (EverNextRef.FrankingEnabled && EverNextRef.FrankingFront2)
										{
											EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format |= Eldalix.VisionAPI.ImageFormat.header;
										}
									}

									// Try to set the configuration.
									int iCheckParams = VisionAPIClass.VxApiSetDeviceParameters(1, EverNextRef.CurrentDeviceParameters);

									// Set the data needed for processing.
									EverNextRef.SetDataNeededForDocs();

									// Check if the parameters failed to set.
									if (iCheckParams == functionfailed)
									{
										// Tracing.
										Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure setting default device parameters.");
									}

									// Check if in hand mode.
									if (EverNextRef.CurrentDeviceParameters.FeedMode == FeedingMode.inHand)
									{
										// We only want this for the A200/A200 Lite, any other type and this will fail.
										if (EverNextRef.CurrentDeviceType == DeviceType.RDM_SN200 || 
											EverNextRef.CurrentDeviceType == DeviceType.RDM_SN200_Lite)
										{
											// Set the hand drop delay parameter.
											VisionAPIClass.VxApiSetHandDropDly(1, EverNextRef.HandDropDelay);
										}
									}

									// Cause the device to enter the online mode.
									VisionAPIClass.VxApiOnline(1);
								}
								catch (Exception e)
								{
									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure setting default device parameters.  Exception: " + e.Message + ".  Trace: " + e.StackTrace);
								}
							}

							// Reset the config string.
							EverNextRef.ConfigStringParameters = "";

							// Write the header.
							p.writeSuccess("text/xml");

							// Write the device information XML to the stream.
							p.outputStream.Write(EverNextRef.DeviceInformationXml);
						}
						else
						{
							// Write failure.
							p.writeFailure(599, "Unknown error.");
							p.outputStream.Write("Startup of device failed.");
							p.outputStream.BaseStream.Flush();
						}
					} 
					else 
					{
						// Write failure.
						p.writeFailure(513, "No device attached.");
						p.outputStream.Write("A device was not found connected to the system.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "A device was not found connected to the system.");

						// Free the library from memory.
						VisionAPIClass.VxApiFreeLibrary();
					}
				} 
				else 
				{
					// Check if the app inst id is blank.
					if (EverNextRef.AppInstId == "" && proposedAppInstId == "")
					{
						// Write failure.
						p.writeFailure(511, "An application instance ID was not provided.");
						p.outputStream.Write("An application instance ID was not provided.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "An appinstid was not provided.");
					}
					else
					{
						// Write failure.
						p.writeFailure(510, "Another application is currently connected.");
						p.outputStream.Write("Another application is currently connected.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Another application is currently connected.");
					}
				}

				// Done.
			}

				#endregion

			#region /scan/
	
			// Handle the /scan request.
			else if(p.http_url.Equals("/scan") || (p.http_url.Contains("/scan") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name), "Handling: /scan");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Match app inst ids.
				if (EverNextRef.AppInstId == appinstid) 
				{
					// Set flag indicating PKE will not be used.
					EverNextRef.UsePublicPrivateEncryption = false;

					// Check first if this printer type is supported.
					if (EverNextRef.CurrentDeviceInformation.PrinterType != PrinterTypes.ptUnknown) 
					{
						// Check if it's a special printer.
						if (EverNextRef.CurrentPrinterType == Everest.VnType.Agp14) 
						{
							if (EverNextRef.PrintEnabled || EverNextRef.PrintEnabled || EverNextRef.PrintArea2Enabled || EverNextRef.PrintArea3Enabled || EverNextRef.PrintArea4Enabled) 
							{
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Sending printer data.  AGP14 (>4 lines)");

								// Format the printer data and set the printer data.
								EverNextRef.SetAgp14Printing(EverNextRef.PrintString, 
									EverNextRef.PrintPosition, EverNextRef.PrintImage, EverNextRef.PrintImagePosition,
									EverNextRef.PrintArea2String, EverNextRef.PrintArea2Position, EverNextRef.PrintArea2Image, EverNextRef.PrintArea2ImagePosition,
									EverNextRef.PrintArea3String, EverNextRef.PrintArea3Position, EverNextRef.PrintArea3Image, EverNextRef.PrintArea3ImagePosition,
									EverNextRef.PrintArea4String, EverNextRef.PrintArea4Position, EverNextRef.PrintArea4Image, EverNextRef.PrintArea4ImagePosition, false);
							}
						}
						else 
						{
							// Format the printer line if dynamic printing is enabled.
							string strFormattedPrLine;

							if (EverNextRef.PrintEnabled) 
							{
								// Format the print string with the dynamic variables (if they exist). 
								strFormattedPrLine = DynamicPrinting.UpdateDynamicVariables(EverNextRef.PrintString, 0, 
									EverNextRef.PrintArea1SequenceBase, EverNextRef.PrintArea1SequenceIncrement, EverNextRef.PrintArea1SequenceNumber, DateTime.Now);

								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Sending printer data. Non-AGP14.");

								// Write printer output fields to the scanner.
								VisionAPIClass.VxApiSendPrinterData(1, 0, EverNextRef.PrintFont, strFormattedPrLine, EverNextRef.PrintPosition, EverNextRef.PrintImage, EverNextRef.PrintImagePosition, PrintSource.psExternal);
							}
						}
					}

					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "MICR Needed: " + EverNextRef.MicrNeeded + ", Images Needed: " + EverNextRef.ImgNeeded + ", Snippets Needed: " + EverNextRef.SnipsNeeded + ", OCR Needed: " + EverNextRef.OcrNeeded);

					// Begin feeding.
					if (VisionAPIClass.VxApiStartFeeding(1) != functionfailed) 
					{
						// Set state.
						EverNextRef.CurrentDeviceState = "Feeding";


						// Write the header.
						p.writeSuccess();
						p.outputStream.Write("Feeding");
						p.outputStream.BaseStream.Flush();
					} 
					else 
					{
						// Write failure header.
						p.writeFailure(530, "The device is not in an online state.");
						p.outputStream.Write("The device is not in an online state.");
						p.outputStream.BaseStream.Flush();
					}
				} 
				else 
				{
					// Write failure.
					p.writeFailure(510, "Another application is currently connected.");
					p.outputStream.Write("Another application is currently connected.");
					p.outputStream.BaseStream.Flush();
				}
			}

				#endregion

			#region /getitemlist.xml/

			// Handle the /getitemlist.xml request.
			else if (p.http_url.Equals("/getitemlist.xml") || (p.http_url.Contains("/getitemlist.xml") & contains_string_query) ||
					p.http_url.Equals("/getitemlist") || (p.http_url.Contains("/getitemlist") & contains_string_query) ||
					p.http_url.Equals("/getitemlist.json") || (p.http_url.Contains("/getitemlist.json") & contains_string_query))
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /getitemlist");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// XML tag boolean variable for later.
				bool bIncludeXMLTags = true;
				
				// Check whether to include the XML tags.
				if (!p.http_url.Contains(".xml") && !EverNextRef.BackCompatEnabled) bIncludeXMLTags = false;
				else if (p.http_url.Contains(".json")) bIncludeXMLTags = false;

				// Match app inst ids.
				if (EverNextRef.AppInstId == appinstid) 
				{
					// Write success header.
					p.writeSuccess("text/xml");

					// Lock the document list.
					lock(EverNextRef.XMLDocumentList) {

						// Check if we remove the XML tags.
						if (!bIncludeXMLTags)
						{
							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Returning JSON formatted document list.");

							// Write the document list XML to the stream.
							p.outputStream.WriteLine(this.XmlToJson(EverNextRef.XMLDocumentList));
						}
						else
						{
							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Returning XML formatted document list.");

							// Write the document list XML to the stream.
							p.outputStream.WriteLine(EverNextRef.XMLDocumentList);
						}
					}
					p.outputStream.BaseStream.Flush();

					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "XML document list: " + EverNextRef.XMLDocumentList);
				} 
				else 
				{
					// Write failure.
					p.writeFailure(510, "Another application is currently connected.");
					p.outputStream.Write("Another application is currently connected.");
					p.outputStream.BaseStream.Flush();
				}
			}

				#endregion

			#region /currentdevicestate/

			// Handle the /currentdevicestate request.
			else if(p.http_url.Equals("/currentdevicestate") || (p.http_url.Contains("/currentdevicestate") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /currentdevicestate");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Match app inst ids.
				if (EverNextRef.AppInstId == appinstid) 
				{
					// Check if the device is in an offline state.
					if (EverNextRef.CurrentDeviceState.ToUpper() != "OFFLINE") 
					{
						// Write success header.
						p.writeSuccess();

						// Printer cartridge state.
						String strCartInserted = "";

						// Special case for handling an online transition state.
						if (EverNextRef.CurrentDeviceState.ToUpper() == "ONLINE")
						{
							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "State is Online.  Checking if feeder is empty");

							// Check for feeder empty.
							bool bFeederEmpty = VisionAPIClass.VxApiIsFeederEmpty(1);

							// Check if the cartridge is inserted.
							PrinterCartridgeInfo pciPropInfo = VisionAPIClass.VxApiGetPrinterCartridgeInfoInserted(1);

							if (EverNextRef.CurrentDeviceType == DeviceType.RDM_SN200 || 
								EverNextRef.CurrentDeviceType == DeviceType.RDM_SN200_Lite)
							{
								if (pciPropInfo == null)
								{
									// Set the default message.
									strCartInserted = "<PrinterCartridge><Inserted>DeviceInTransition</Inserted><ID>DeviceInTransition</ID></PrinterCartridge>";
								}
								else
								{
									// String.
									strCartInserted = "<PrinterCartridge><Inserted>" + pciPropInfo.Inserted + "</Inserted><ID>" + pciPropInfo.CartridgeID + "</ID></PrinterCartridge>";
								}
							}
							else
							{
								// Set the default message for an invalid device.
								strCartInserted = "<PrinterCartridge><Inserted>InvalidForDevice</Inserted><ID>InvalidForDevice</ID></PrinterCartridge>";
							}

							// Check for ITM and SABRE.
							if (EverNextRef.CurrentDeviceType != DeviceType.RDM_SN200_Lite && 
								EverNextRef.CurrentDeviceType != DeviceType.RDM_CX5)
							{
								// Get track free.
								bool bTrackFree = VisionAPIClass.VxApiIsTrackFree(1);

								// Received the xml string specifying all device states.
								string deviceState = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
									"<DeviceStateInformation>" +
									"<DeviceState>" + EverNextRef.CurrentDeviceState + "</DeviceState>" +
									"<FeederEmpty>" + bFeederEmpty.ToString() + "</FeederEmpty>" +
									"<TrackFree>" + bTrackFree.ToString() + "</TrackFree>" +
									strCartInserted +
									"</DeviceStateInformation>";

								// If extended data is not requested, just print the state.
								if (!EverNextRef.UseExtendedDevStateInfo) {
									deviceState = EverNextRef.CurrentDeviceState.ToUpper();
								}

								// Write the string to the stream.
								p.outputStream.Write(deviceState);

								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device State Information: " + deviceState);
							}
							else
							{
								// Generate an XML message that indicates all of the states of the device.
								// The track free state is not valid for this device.
								string deviceState = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
									"<DeviceStateInformation>" +
									"<DeviceState>" + EverNextRef.CurrentDeviceState + "</DeviceState>" +
									"<FeederEmpty>" + bFeederEmpty.ToString() + "</FeederEmpty>" +
									"<TrackFree>InvalidForDevice</TrackFree>" +
									strCartInserted +
									"</DeviceStateInformation>";

								// If extended data is not requested, just print the state.
								if (!EverNextRef.UseExtendedDevStateInfo) {
									deviceState = EverNextRef.CurrentDeviceState.ToUpper();
								}

								// Write the string to the stream.
								p.outputStream.Write(deviceState);

								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device State Information: " + deviceState);
							}
						}
						else
						{
							// Set the default message for CX5 printer.
							strCartInserted = "<PrinterCartridge><Inserted>InvalidState</Inserted><ID>InvalidState</ID></PrinterCartridge>";

							// Generate an XML message that indicates all of the states of the sorter.  Identify
							// that the relevant operations are in an invalid state.
							string deviceState = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
								"<DeviceStateInformation>" +
								"<DeviceState>" + EverNextRef.CurrentDeviceState + "</DeviceState>" +
								"<FeederEmpty>InvalidState</FeederEmpty>" +
								"<TrackFree>InvalidState</TrackFree>" +
								strCartInserted +
								"</DeviceStateInformation>";

							// If extended data is not requested, just print the state.
							if (!EverNextRef.UseExtendedDevStateInfo) {
								deviceState = EverNextRef.CurrentDeviceState.ToUpper();
							}

							// Write the string to the stream.
							p.outputStream.Write(deviceState);

							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device State Information: " + deviceState);
						}
						
						// Write the body.
						p.outputStream.BaseStream.Flush();
					} 
					else 
					{
						// Write failure header.
						p.writeFailure(530, "Device is not in an online state.");
						p.outputStream.Write("Device is not in an online state.");
						p.outputStream.BaseStream.Flush();
					}
				} 
				else 
				{
					// Write failure.
					p.writeFailure(510, "Another application is currently connected.");
					p.outputStream.Write("Another application is currently connected.");
					p.outputStream.BaseStream.Flush();
				}
			}

				#endregion
            
			#region /deviceinformation/

			// Handle the /deviceinformation request.
			else if(p.http_url.Equals("/deviceinformation") || (p.http_url.Contains("/deviceinformation") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /deviceinformation");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Check if strict connection is enabled.
				if (EverNextRef.StrictConnectionEnabled)
				{
					// Make sure the the AppInstId in the header matches the previously set AppInstId.
					if (EverNextRef.ExplictAppInstId == appinstid)
					{
						// Write success header.
						p.writeSuccess("text/xml");

						// Write the device information XML to the stream.
						p.outputStream.Write(EverNextRef.DeviceInformationXml);
					}
					else
					{
						// Write failure.
						p.writeFailure(512, "Invalid application instance ID.");
						p.outputStream.Write("Engine requires a specific application instance ID to connect.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invalid appinstid.  Strict connection is enabled.");
					}

				}
				else
				{
					// Match app inst ids.
					if (EverNextRef.CurrentDeviceId == 1 && EverNextRef.AppInstId == appinstid) 
					{
						// Write success header.
						p.writeSuccess("text/xml");

						// Write the device information XML to the stream.
						p.outputStream.Write(EverNextRef.DeviceInformationXml);
					}
					else if (EverNextRef.AppInstId == "" && appinstid == "")
					{
						// Write failure.
						p.writeFailure(511, "An application instance ID was not provided.");
						p.outputStream.Write("An application instance ID was not provided.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "An appinstid was not provided.");
					} 
					else 
					{
						// Write failure.
						p.writeFailure(510, "Another application is currently connected.");
						p.outputStream.Write("Another application is currently connected.");
						p.outputStream.BaseStream.Flush();

						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Another application is currently connected.");
					}
				}

				// Done.
			}

				#endregion

			#region /getdeviceexception/deviceexception/

			// Handle the /deviceexception request.
			else if(p.http_url.Equals("/getdeviceexception") || (p.http_url.Contains("/getdeviceexception") & contains_string_query) || 
					p.http_url.Equals("/deviceexception") || (p.http_url.Contains("/deviceexception") & contains_string_query)) 
			{
				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}
 
			    // Match app inst ids.
                if (EverNextRef.AppInstId == appinstid) 
                {
                    // Write success header.
                    p.writeSuccess();

					// Write the body.
					p.outputStream.Write(GetCurrentSorterException());
					p.outputStream.BaseStream.Flush();
                } 
                else 
                {
                    // Write failure.
                    p.writeFailure(510, "Another application is currently connected.");
                    p.outputStream.Write("Another application is currently connected.");
                    p.outputStream.BaseStream.Flush();
                }
			}

				#endregion

			#region /stop/

			// Handle the /stop request.
			else if(p.http_url.Equals("/stop") || (p.http_url.Contains("/stop") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /stop");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Match app inst ids.
				if (EverNextRef.AppInstId == appinstid) 
				{
					// Stop the feeding process.
					VisionAPIClass.VxApiStopFeeding(1);

					// Set state.
					EverNextRef.CurrentDeviceState = "Online";

					// Write success header.
					p.writeSuccess();
					p.outputStream.BaseStream.Flush();
				} 
				else 
				{
					// Write failure.
					p.writeFailure(510, "Another application is currently connected.");
					p.outputStream.Write("Another application is currently connected.");
					p.outputStream.BaseStream.Flush();
				}
			}

				#endregion

			#region /disconnect/

			// Handle the /disconnect request.
			else if(p.http_url.Equals("/disconnect") || (p.http_url.Contains("/disconnect") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /disconnect");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Match app inst ids.
				if (EverNextRef.AppInstId == appinstid) 
				{
					// If the scanner is not in the online state, stop feeding prior to disconnect.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if we are in the 'Online' state.");

					// If we are feeding or in the exception state, stop feeding and continue shutting down and releasing the device.  NOTE:  It is possible
					// to be in an exception state and not feeding when the track runs out of paper or a subsystem drops.  In the /stop call these subsystem
					// states are detected and manually overridden by the server (causes state = EXCEPTION).  Must do the same thing here to make sure the 
					// state returned is valid.
					if (EverNextRef.CurrentDeviceState.ToUpper() == "FEEDING" || EverNextRef.CurrentDeviceState.ToUpper() == "EXCEPTION")
					{
						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current device state: " + EverNextRef.CurrentDeviceState + ".  Attempting to stop feeding before shutting down and releasing the scanner.");

						// Attempt to stop the device.  Unlike the /stop message, if it fails we continue to shutdown and release the device.
						if (VisionAPIClass.VxApiStopFeeding(1) != functionsuccess) 
						{
							// Log the failure to stop and continue shutdown.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempt to stop feeding during /disconnect failed.  Continuing to disconnect scanner.");
						}
					}

					// Shut down.
					if(VisionAPIClass.VxApiShutDown(1) == functionsuccess) 
					{
						// Set device id.
						EverNextRef.CurrentDeviceId = 0;

						// Clear the app inst id app data in background.
						ArrayList alAdditionalParams = new ArrayList();
						alAdditionalParams.Add(appinstid);
						Thread backgroundStateCleanup = new Thread(new ParameterizedThreadStart(RemoveAppInstData));
						backgroundStateCleanup.Start(alAdditionalParams);

						// Reset the XML data.
						EverNextRef.AppInstId = "";
						EverNextRef.XMLDocumentList = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents></Documents>";
						EverNextRef.DeviceInformationXml = "";

						// Free the library from memory.
						VisionAPIClass.VxApiFreeLibrary();

						// Write the header.
						p.writeSuccess();
						p.outputStream.BaseStream.Flush();

						// Set the state to offline.
						EverNextRef.CurrentDeviceState = "Offline";

						// Start a new log cycle (starting is done upon client connect).
						Thread backgroundEndWorkflowThread = new Thread(new ThreadStart(StartNewLogCycle));
						backgroundEndWorkflowThread.Start(); 

						// Always close the existing network connections when /disconnect is called so clients can continue to access
						// external media, even if they try to access a PDF file.
						bool bPdfModulePresent = EverNextRef.PdfModuleAvailable;
						try
						{
							// Check for extended imaging module.
							if (EverNextRef.ExtendedImagingAvailable)
							{
								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking 'CloseExistingConnections for ExtendedImaging module.");

								// Close any existing connections.
								if (EverNextRef.ExtendedImaging_CloseNetworkConnections())
								{
									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "CloseExistingConnections successfully completed.");
								}
								else
								{
									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(10, MethodBase.GetCurrentMethod().Name) + "CloseExistingConnections successfully completed.");
								}
							}
						}
						catch(Exception euCleanup)
						{
							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "An error occurred retrieving .  Exception: " + euCleanup.Message + ", Stack Trace: " + euCleanup.StackTrace);
						}
					} 
					else 
					{
						// Write failure.
						p.writeFailure(599, "Unknown error.");
						p.outputStream.Write("Shutdown of device failed.");
						p.outputStream.BaseStream.Flush();
					}
				} 
				else 
				{
					// Write failure.
					p.writeFailure(510, "Another application is currently connected.");
					p.outputStream.Write("Another application is currently connected.");
					p.outputStream.BaseStream.Flush();
				}
			}

				#endregion

			#region /clear/

			// Handle the /clear request.
			else if(p.http_url.Equals("/clear") || (p.http_url.Contains("/clear") & contains_string_query)) 
			{
				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Match app inst ids.
				if (EverNextRef.AppInstId == appinstid) 
				{
					// Only clear the documents when the device is not feeding.
					if (EverNextRef.CurrentDeviceState == "Online")
					{
						// Write success header.
						p.writeSuccess();

						// Clear the app data.
						ArrayList alAdditionalParams = new ArrayList();
						alAdditionalParams.Add(appinstid);
						RemoveAppInstData(alAdditionalParams);

						// Reset the XML data.
						EverNextRef.XMLDocumentList = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents></Documents>";

						// Write the body.
						p.outputStream.BaseStream.Flush();
					}
					else
					{
						// Write failure header.
						p.writeFailure(530, "The device is not in an online state.");
						p.outputStream.Write("The device is not in an online state.");
						p.outputStream.BaseStream.Flush();
					}
				}
				else 
				{
					// Write failure.
					p.writeFailure(510, "Another application is currently connected.");
					p.outputStream.Write("Another application is currently connected.");
					p.outputStream.BaseStream.Flush();
				}
			}

				#endregion

			#region /override/

			// Handle the /override/reset request
			else if(p.http_url.Equals("/override") || (p.http_url.Contains("/override") & contains_string_query) ||
				p.http_url.Equals("/reset") || (p.http_url.Contains("/reset") & contains_string_query)) 
			{
				// This completely resets the server and releases the device.  It is useful when a stream of
				// consumers are interacting with the server (web gui, for example) and the app inst id needs 
				// to be taken back, so to speak, so other workflows can proceed.

				// Override key variable.
				string override_key = "";

				// Get the override key from the string query or the headers.
				if (contains_string_query)
				{
					override_key = strAppInstId;
				}
				else
				{
					// Try the deprecated override header first, then the APPINSTID header.
					try
					{
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking for deprecated 'OVERRIDE' request header.");
						override_key = (string)p.httpHeaders["OVERRIDE"];

						try
						{
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Deprecated header not found. Using APPINSTID.");
							override_key = (string)p.httpHeaders["APPINSTID"];
						}
						catch
						{
						}
					}
					catch
					{
					}
				}

				// Get the override key.
				String strOverrideKey = GetOverrideKey();

				// Match the override key.
				if (override_key == strOverrideKey) 
				{
					// Check if we are in the Online state.  If we are in the Feeding state, stop feeding before restarting.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if we are in the 'Online' state.");

					// If we are feeding or in the exception state, stop feeding and continue shutting down and releasing the device.  NOTE:  It is possible
					// to be in an exception state and not feeding when the track runs out of paper or a subsystem drops.  In the /stop call these subsystem
					// states are detected and manually overridden by the server (causes state = EXCEPTION).  Must do the same thing here to make sure the 
					// state returned is valid.
					if (EverNextRef.CurrentDeviceState.ToUpper() == "FEEDING" || EverNextRef.CurrentDeviceState.ToUpper() == "EXCEPTION")
					{
						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current device state: " + EverNextRef.CurrentDeviceState + ".  Attempting to stop feeding before shutting down and releasing the scanner.");

						// Attempt to stop the device.  Unlike the /stop message, if it fails we continue to shutdown and release the device.
						if (VisionAPIClass.VxApiStopFeeding(1) != functionsuccess) 
						{
							// Log the failure to stop and continue shutdown.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempt to stop feeding during /override failed.  Continuing to disconnect scanner.");
						}
					}

					// Shut down.
					if(VisionAPIClass.VxApiShutDown(1) == functionsuccess) 
					{
						// Set device id.
						EverNextRef.CurrentDeviceId = 0;

						// Clear the app inst id app data in background.
						ArrayList alAdditionalParams = new ArrayList();
						alAdditionalParams.Add(EverNextRef.AppInstId);
						Thread backgroundStateCleanup = new Thread(new ParameterizedThreadStart(RemoveAppInstData));
						backgroundStateCleanup.Start(alAdditionalParams);

						// Reset the XML data.
						EverNextRef.AppInstId = "";
						EverNextRef.XMLDocumentList = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents></Documents>";
						EverNextRef.DeviceInformationXml = "";

						// Free the library from memory.
						VisionAPIClass.VxApiFreeLibrary();

						// Set the state to offline.
						EverNextRef.CurrentDeviceState = "Offline";

						// Start a new log cycle (starting is done upon client connect).
						Thread backgroundEndWorkflowThread = new Thread(new ThreadStart(StartNewLogCycle));
						backgroundEndWorkflowThread.Start(); 

						// Write the header.
						p.writeSuccess();
						p.outputStream.BaseStream.Flush();
					} 
					else 
					{
						// Write failure.
						p.writeFailure(599, "Unknown error.");
						p.outputStream.Write("Shutdown of device failed.");
						p.outputStream.BaseStream.Flush();
					}
				} 
				else 
				{
					// Write failure.
					p.writeFailure(520, "Override key does not match.");
					p.outputStream.Write("Override key does not match.");
					p.outputStream.BaseStream.Flush();
				}
			}

			#endregion

			#region /getcardreaderstatus/

			// Handle the /getcardreaderstatus request.
			else if(p.http_url.Equals("/getcardreaderstatus") || (p.http_url.Contains("/getcardreaderstatus") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /getcardreaderstatus");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Check if the smart card module is available.
				if (EverNextRef.SmartCardModuleAvailable)
				{				
					// Send the request to the module.
					object oReturn = EverNextRef.SendSmartCardRequestToModule("");
					String strReaderStatusXml = (String)oReturn;

					// Write success header.
					p.writeSuccess();
					p.outputStream.WriteLine(strReaderStatusXml);

					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Smart card reader status XML: " + strReaderStatusXml.ToString());
				}
				else
				{
					// Write failure.
					p.writeFailure(800, "Module not available.  Module name: Smart Card.");
					p.outputStream.Write("Module not available.  Module name: Smart Card.");
					p.outputStream.BaseStream.Flush();
				}

				// Write the body.
				p.outputStream.BaseStream.Flush();
			}

				#endregion

				#region /getcardstatus/

			// Handle the /getcardstatus request.
			else if(p.http_url.Equals("/getcardstatus") || (p.http_url.Contains("/getcardstatus") & contains_string_query)) 
			{	
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /getcardstatus");

				// App inst id variable.
				string appinstid = "";

				// Get the appinstid from the string query or the header.
				if (contains_string_query)
				{
					appinstid = strAppInstId;
				}
				else
				{
					appinstid = (string)p.httpHeaders["APPINSTID"];
				}

				// Check if the smart card module is available.
				if (EverNextRef.SmartCardModuleAvailable)
				{				
					// Send the request to the module.
					object oReturn = EverNextRef.SendSmartCardRequestToModule("");
					bool bCardPresent = Convert.ToBoolean(oReturn);

					// Write success header.
					p.writeSuccess();
					p.outputStream.WriteLine(bCardPresent.ToString());

					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Smart card reader present: " + bCardPresent.ToString());
				}
				else
				{
					// Write failure.
					p.writeFailure(800, "Module not available.  Module name: Smart Card.");
					p.outputStream.Write("Module not available.  Module name: Smart Card.");
					p.outputStream.BaseStream.Flush();
				}

				// Write the body.
				p.outputStream.BaseStream.Flush();
			}

				#endregion

			#region /default.html/

			// Handle the /default.html request.
			else if(p.http_url.Equals("/default.html") || (p.http_url.Contains("/default.html") & contains_string_query)) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: (NO_URL).  Loading /default.html");

				// Check that the web GUI hasn't locked the access and not invoking the /disconnect command.
				if (EverNextRef.AppInstId == "EV_EN_INT" && EverNextRef.CurrentDeviceState != "Offline")
				{
					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Web GUI instance was or is connected without being disconnected.  Automatically disconnecting and setting for an 'Available for connection' state.");

					// Check if we are in the Online state.  If we are in the Feeding state, stop feeding before restarting.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if we are in the 'Online' state.");

					// If we are feeding or in the exception state, stop feeding and continue shutting down and releasing the device.  NOTE:  It is possible
					// to be in an exception state and not feeding when the track runs out of paper or a subsystem drops.  In the /stop call these subsystem
					// states are detected and manually overridden by the server (causes state = EXCEPTION).  Must do the same thing here to make sure the 
					// state returned is valid.
					if (EverNextRef.CurrentDeviceState.ToUpper() == "FEEDING" || EverNextRef.CurrentDeviceState.ToUpper() == "EXCEPTION")
					{
						// Tracing.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current device state: " + EverNextRef.CurrentDeviceState + ".  Attempting to stop feeding before shutting down and releasing the scanner.");

						// Attempt to stop the device.  Unlike the /stop message, if it fails we continue to shutdown and release the device.
						if (VisionAPIClass.VxApiStopFeeding(1) != functionsuccess) 
						{
							// Log the failure to stop and continue shutdown.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempt to stop feeding during /default.html failed.  Continuing to disconnect scanner.");
						}
					}

					// Shut down.
					if(VisionAPIClass.VxApiShutDown(1) == functionsuccess) 
					{
						// Set device id.
						EverNextRef.CurrentDeviceId = 0;

						// Clear the app inst id app data in background.
						ArrayList alAdditionalParams = new ArrayList();
						alAdditionalParams.Add("EV_EN_INT");
						Thread backgroundStateCleanup = new Thread(new ParameterizedThreadStart(RemoveAppInstData));
						backgroundStateCleanup.Start(alAdditionalParams);

						// Reset the XML data.
						EverNextRef.AppInstId = "";
						EverNextRef.XMLDocumentList = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents></Documents>";
						EverNextRef.DeviceInformationXml = "";

						// Free the library from memory.
						VisionAPIClass.VxApiFreeLibrary();

						// Set the state to offline.
						EverNextRef.CurrentDeviceState = "Offline";

						// Start a new log cycle (starting is done upon client connect).
						Thread backgroundEndWorkflowThread = new Thread(new ThreadStart(StartNewLogCycle));
						backgroundEndWorkflowThread.Start(); 
					}
				}

				// Reset.
				string htmlText = "";

				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "loading page from resource.");

				// Read the resource from the embedded web interface.
				using (Stream webResourceStream = webinterfaceassem.GetManifestResourceStream("Eldalix.Everest.default.html")) 
				{
					using (StreamReader webResourceStreamReader = new StreamReader(webResourceStream)) 
					{
						// Read the html resource in as a string.
						htmlText = webResourceStreamReader.ReadToEnd();

						// Append the version string.
						FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo("/usr/local/bin/everestengine/EverestEngine.exe");
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Eldalix Everest Engine, " + fvi.ProductVersion + ", " + fvi.LegalCopyright);
						htmlText = htmlText.Replace("{CURRENTENGINEVERSION}", fvi.ProductVersion);

						// Check if we're available for connection or not.
						if (EverNextRef.AppInstId == "" || EverNextRef.AppInstId == "EV_EN_INT")
						{
							htmlText = htmlText.Replace("{CURRENTENGINESTATUS}", "Available for connection.");
							htmlText = htmlText.Replace("{OVERRIDEINFO}", "");
						}
						else
						{
							htmlText = htmlText.Replace("{CURRENTENGINESTATUS}", "An application is currently using the engine.");
							htmlText = htmlText.Replace("<button id=\"scanStop\" type=\"button\" onclick=\"connectDisconnect()\">Connect & Scan</button>&nbsp;&nbsp;"
								+ "<button id=\"freeTrack\" type=\"button\" disabled=\"true\" onclick=\"freeTrack()\">Free Track</button>", "");
							htmlText = htmlText.Replace("{OVERRIDEINFO}", "<BR><BR>Enter override key: <input type=\"password\" id=\"overridekey\" size=\"20\">&nbsp;<button id=\"override\" type=\"button\" onclick=\"override()\">Override</button><BR>");
						}


						// Set the TIFF output image file format.  Since HTML5 doesn't support dynamic TIFF presentation, change the MIME type
						// to image/jpeg if the flag is set to true.
						if (EverNextRef.BrowserImageCompatibilityEnabled)
						{
							htmlText = htmlText.Replace("{TIFFMIMEVAL}", "image/jpeg");
						}
						else
						{
							htmlText = htmlText.Replace("{TIFFMIMEVAL}", "image/tiff");
						}

						// Load the GUI state from the saved web interface file.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Loading last GUI state.");
						htmlText = LoadGuiState(htmlText);

						// Check if extended imaging was available.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if extended imaging is available.");
						if (EverNextRef.ExtendedImagingAvailable)
						{
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Previous state does not exist.  Setting default values.");
							htmlText = htmlText.Replace("{SAVEDIRECTORY}", "/Users/Shared/EEOutput/{YYYY}{MM}{DD}");
						}
						else
						{
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Extended imaging is not available.  Cleaning output directory path default.");
							htmlText = htmlText.Replace("{SAVEDIRECTORY}", "");
						}
					}
				}


				// Write success header.
				p.writeSuccess();
				p.outputStream.Write(htmlText);
			}

				#endregion
   
			#region /diagnostics.html/

			// Handle the /diagnostics.html request.
			else if(p.http_url.Equals("/diagnostics.html") || (p.http_url.Contains("/diagnostics.html") & contains_string_query))
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /diagnostics.html");

				// Write success header.
				p.writeSuccess();

				// Reset.
				string htmlText = "";
				string[] asFWResources = webinterfaceassem.GetManifestResourceNames();

				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Loading page from resource.");

				// Read the resource from the embedded web interface.
				using (Stream webResourceStream = webinterfaceassem.GetManifestResourceStream("Eldalix.Everest.diagnostics.html")) 
				{
					using (StreamReader webResourceStreamReader = new StreamReader(webResourceStream)) 
					{
						// Read the html resource in as a string.
						htmlText = webResourceStreamReader.ReadToEnd();

						// Append the version string.
						FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo("/usr/local/bin/everestengine/EverestEngine.exe");
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Eldalix Everest Engine, " + fvi.ProductVersion + ", " + fvi.LegalCopyright);
						htmlText = htmlText.Replace("{CURRENTENGINEVERSION}", fvi.ProductVersion);
					
						// Check if we're available for connection or not.
						if (EverNextRef.AppInstId == "" || EverNextRef.AppInstId == "EV_EN_INT")
						{
							htmlText = htmlText.Replace("{CURRENTENGINESTATUS}", "Available for connection.");
							htmlText = htmlText.Replace("{OVERRIDEINFO}", "");
						}
						else
						{
							htmlText = htmlText.Replace("{CURRENTENGINESTATUS}", "An application is currently using the engine.");
							htmlText = htmlText.Replace("<button id=\"scanStop\" type=\"button\" onclick=\"connectDisconnect()\">Connect & Scan</button>&nbsp;&nbsp;"
								+ "<button id=\"freeTrack\" type=\"button\" disabled=\"true\" onclick=\"freeTrack()\">Free Track</button>", "");
							htmlText = htmlText.Replace("{OVERRIDEINFO}", "<BR><BR>Enter override key: <input type=\"password\" id=\"overridekey\" size=\"20\">&nbsp;<button id=\"override\" type=\"button\" onclick=\"override()\">Override</button><BR>");
						}

						// Set the TIFF output image file format.  Since HTML5 doesn't support dynamic TIFF presentation, change the MIME type
						// to image/jpeg if the flag is set to true.
						if (EverNextRef.BrowserImageCompatibilityEnabled)
						{
							htmlText = htmlText.Replace("{TIFFMIMEVAL}", "image/jpeg");
						}
						else
						{
							htmlText = htmlText.Replace("{TIFFMIMEVAL}", "image/tiff");
						}

						// Find the firmware directory.
						String strFwFolder = GetEverestPath() + dirslash + "FW";
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Building list of files from: " + strFwFolder);

						// Build the string that lists all of the firmware files present in the FW folder.
						String strFwList = BuildFwFilesList(strFwFolder);

						// Load the GUI state from the saved web interface file.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Loading last GUI state.");
						htmlText = LoadGuiState(htmlText);

						// Check if extended imaging was available.
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if extended imaging is available.");
						if (EverNextRef.ExtendedImagingAvailable)
						{
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Previous state does not exist.  Setting default values.");
							htmlText = htmlText.Replace("{SAVEDIRECTORY}", "/Users/Shared/EEOutput/{YYYY}{MM}{DD}");
						}
						else
						{
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Extended imaging is not available.  Cleaning output directory path default.");
							htmlText = htmlText.Replace("{SAVEDIRECTORY}", "");
						}

						// Insert the firmware files list.
						htmlText = htmlText.Replace("{FWFILELIST}", strFwList);
					}
				}


				// Write success.
				p.outputStream.Write(htmlText);
			}

				#endregion

			#region /favicon.ico/

			// Handle the /favicon.ico/ request.
			else if(p.http_url.Equals("/favicon.ico"))
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /favicon.ico");
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "loading favicon from resource.");

				// Read the resource from the embedded web interface.
				using (Stream webResourceStream = webinterfaceassem.GetManifestResourceStream("Eldalix.Everest.favicon.ico")) 
				{
					// Write success header.
					p.writeSuccessImage("image/x-icon", webResourceStream.Length.ToString());

					// Create a byte array to hold the favicon.
					Byte[] bytImageResource = new Byte[webResourceStream.Length];

					// Read the resource into bytes.
					webResourceStream.Read(bytImageResource, 0, (int)webResourceStream.Length);

					// Flush the buffer
					p.outputStream.Flush();

					// Write the data to the stream.
					p.outputStream.BaseStream.Write(bytImageResource, 0, bytImageResource.Length);

					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote image to stream.");
					webResourceStream.Close();
				}
			}

				#endregion
   			
			#region /everestcapture.pdf/

			// Handle the /everestcapture.pdf/ request.
			else if(p.http_url.Equals("/everestcapture.pdf") || (p.http_url.Contains("/everestcapture.pdf") & contains_string_query)) 
			{
				// Read the PDF file in.
				FileStream fsPDF = File.Open(GetEverestPath() + dirslash + "everestcapture.pdf", FileMode.Open);

				// Write success header.
				p.writeSuccessImage("application/pdf", fsPDF.Length.ToString());

				// Create a byte array to hold the PDF file.
				Byte[] bytImageResource = new Byte[fsPDF.Length];

				// Read the resource into bytes.
				fsPDF.Read(bytImageResource, 0, (int)fsPDF.Length);

				// Write the data to the stream.
				p.outputStream.BaseStream.Write(bytImageResource, 0, bytImageResource.Length);

				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote PDF to stream.");
				fsPDF.Close();
			}

				#endregion
    
			#region /getengineversion/

			// Handle the /getengineversion request.
			else if(p.http_url.Equals("/getengineversion")) 
			{
				// Tracing.
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: /getengineversion");

				// Version and type variables.
				string verString = "";
				string osIdent = "";
			
				// Add the OS.
				FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo("/usr/local/bin/everestengine/EverestEngine.exe");
				osIdent = "OS X/macOS";
				
				// Format the response string.
				verString = fvi.ProductVersion + "," + osIdent;

				// Write success header.
				p.writeSuccess("text/plain");
				p.outputStream.Write(verString);
			}

				#endregion

			#region /logstatus/

			// Handle the /logstatus request.
			else if(p.http_url.Equals("/logstatus") || (p.http_url.Contains("/logstatus") & contains_string_query)) 
			{
				// Write failure.
				p.writeFailure(403, "Method not allowed.");
				p.outputStream.Write("Method not allowed.");
				p.outputStream.BaseStream.Flush();
			}

				#endregion
    
			#region /time/

			// Handle the /time request.
			else if(p.http_url.Equals("/time") || (p.http_url.Contains("/time") & contains_string_query)) 
			{
                // Write failure.
                p.writeFailure(403, "Method not allowed.");
                p.outputStream.Write("Method not allowed.");
                p.outputStream.BaseStream.Flush();
			}
				#endregion

			#region /accesschallenge.php/

			// Handle the /accesschallenge.php request.
			else if(p.http_url.Equals("/accesschallenge.php") || (p.http_url.Contains("/accesschallenge.php") & contains_string_query)) 
			{	
                // Write failure.
                p.writeFailure(403, "Method not allowed.");
                p.outputStream.Write("Method not allowed.");
                p.outputStream.BaseStream.Flush();
			}

				#endregion

			#region /getcacertder.php/

			// Handle the /getcacertder.php request.
			else if(p.http_url.Equals("/getcacertder.php") || (p.http_url.Contains("/getcacertder.php") & contains_string_query)) 
			{
                // Write failure.
                p.writeFailure(403, "Method not allowed.");
                p.outputStream.Write("Method not allowed.");
                p.outputStream.BaseStream.Flush();
			}

				#endregion

			#region /getcacertpem.php/

			// Handle the /getcacertpem.php request.
			else if(p.http_url.Equals("/getcacertpem.php") || (p.http_url.Contains("/getcacertpem.php") & contains_string_query)) 
			{
                // Write failure.
                p.writeFailure(403, "Method not allowed.");
                p.outputStream.Write("Method not allowed.");
                p.outputStream.BaseStream.Flush();
			}

				#endregion

			#region /getuserconf.php/

			// Handle the /getuserconf.php request.
			else if(p.http_url.Equals("/getuserconf.php") || (p.http_url.Contains("/getuserconf.php") & contains_string_query)) 
			{
                // Write failure.
                p.writeFailure(403, "Method not allowed.");
                p.outputStream.Write("Method not allowed.");
                p.outputStream.BaseStream.Flush();
			}

		#endregion

			#region /DATA_FILE/

				// Handle direct data file requests.
				else 
				{
					// Tracing.
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Handling: (DATA_FILE)");

					string newURL = p.http_url;

                    // Check if it's a direct data file request.
                    if (newURL.ToUpper().Contains("MICR") || newURL.ToUpper().Contains("IMAGES") || newURL.ToUpper().Contains("SNIPPETS") || newURL.ToUpper().Contains("OCR") || newURL.ToUpper().Contains("EVERESTCAPTURE.PDF"))
					{
						// App inst id variable.
						string appinstid = "";

						// Get the appinstid from the string query or the header.
						if (contains_string_query)
						{
							appinstid = strAppInstId;

							// Remove the AppInstId query string.
							newURL = newURL.Replace("?AppInstId=" + strAppInstId, "");
						}
						else
						{
							appinstid = (string)p.httpHeaders["APPINSTID"];
						}

						// Match app inst ids.
						if (EverNextRef.AppInstId == appinstid) 
						{
							if (newURL.ToUpper().Contains("MICR")) 
							{
								// Request for an MICR file.  Convert / to directory slash.
								newURL = newURL.Replace("/", dirslash);

								// Read the resource from the data file.
								using (FileStream dataResourceStream = File.Open(GetOutputFilePath(newURL), FileMode.Open)) 
								{
									// Init a buffer for reading an byte[] MICR file.
									byte[] buf = new byte[dataResourceStream.Length];
									dataResourceStream.Read(buf, 0, (int)dataResourceStream.Length);

									// Write success header.
									p.writeSuccess("text/plain");

									// Decode the binary data as a UTF-8 string.
									String strMicrString = System.Text.Encoding.UTF8.GetString(buf);

									// Write characters.
									p.outputStream.Write(strMicrString);

									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote MICR data to stream.");
									dataResourceStream.Close();
								}
								Thread.Sleep(100);

							} 
							else if (newURL.ToUpper().Contains("OCR"))
							{
								// Request for an OCR file.  Convert / to directory slash.
								newURL = newURL.Replace("/", dirslash);

								// Read the resource from the data file.
								using (FileStream dataResourceStream = File.Open(GetOutputFilePath(newURL), FileMode.Open)) 
								{
									// Init a buffer for reading an byte[] OCR file.
									byte[] buf = new byte[dataResourceStream.Length];
									dataResourceStream.Read(buf, 0, (int)dataResourceStream.Length);

									// Decode the binary data as a UTF-8 string.
									String strOcrString = System.Text.Encoding.UTF8.GetString(buf);

									// Write success header.
									p.writeSuccess("text/plain");
									
									// Write characters.
									p.outputStream.Write(strOcrString);

									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote OCR data to stream.");
									dataResourceStream.Close();
								}

							} 
							else if (newURL.ToUpper().Contains("SNIPPETS"))
							{
								// Request for an snippet file.  Convert / to directory slash.
								newURL = newURL.Replace("/", dirslash);

								// Read the resource from the data file.
								FileStream dataResourceStream = File.Open(GetOutputFilePath(newURL), FileMode.Open);

								// SNIP-n file, S1 to S10, takes the properties of snippet n.  Need to determine if JPEG or not.
								DeviceParameters parameters = EverNextRef.CurrentDeviceParameters;
								SnippetProperties[] snippets = { parameters.SnippetProperties0, parameters.SnippetProperties1, parameters.SnippetProperties2, parameters.SnippetProperties3, parameters.SnippetProperties4,
									parameters.SnippetProperties5, parameters.SnippetProperties6, parameters.SnippetProperties7, parameters.SnippetProperties8, parameters.SnippetProperties9 };
								// Check the bitmap format.
								switch(snippets[int.Parse(Path.GetFileNameWithoutExtension(newURL).Substring(1)) - 1].SnippetPropertySettings.Color)
								{
									case SnippetColor.mrBitmap:
										p.writeSuccessImage("image/tiff", dataResourceStream.Length.ToString());
										break;
									case SnippetColor.mrJpegColor:
										p.writeSuccessImage("image/jpeg", dataResourceStream.Length.ToString());
										break;
									case SnippetColor.mrJpegBlacknWhite:
										p.writeSuccessImage("image/bmp", dataResourceStream.Length.ToString());
										break;
								}

								// Send back the snippet image.
								Byte[] bytImageResource = new Byte[dataResourceStream.Length];
								dataResourceStream.Read(bytImageResource, 0, (int)dataResourceStream.Length);
								p.outputStream.BaseStream.Write(bytImageResource, 0, bytImageResource.Length);

								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote snippet image to stream.");
								dataResourceStream.Close();

							} 
							else 
							{
								// Request for an image file.  Convert / to directory slash.
								newURL = newURL.Replace("/", dirslash);

								// Read the resource from the data file.
								using (FileStream dataResourceStream = File.Open(GetOutputFilePath(newURL), FileMode.Open)) 
								{
									// Check for the front image.
									if (newURL.ToUpper().Contains("F1")) 
									{	    			
										// Check the image format.
										switch(EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format)
										{
											case ImageFormat.jpegBack:
											case ImageFormat.tiffBack:
											case ImageFormat.tiffDecimal:
												break;
											case ImageFormat.tiff:
											case ImageFormat.tiffG3i:
											case ImageFormat.tiffG3iColor:
											case ImageFormat.tiffG4i:
											case ImageFormat.tiffG4iColor:
											case ImageFormat.tiffGray:
											case ImageFormat.tiffGrey:
											case ImageFormat.tiffP1:
											case ImageFormat.tiffP2:
											case ImageFormat.tiffSFGG4:
											case ImageFormat.tiffSFGG4Color:
											case ImageFormat.headerDS:
												p.writeSuccessImage("image/tiff", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.jpeg:
											case ImageFormat.jpegColor:
											case ImageFormat.jpegGray:
											case ImageFormat.jpegGrey:
											case ImageFormat.jpegHigh:
											case ImageFormat.headerJS:
												p.writeSuccessImage("image/jpeg", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.pngColor:
											case ImageFormat.pngGray:
											case ImageFormat.pngGrey:
												p.writeSuccessImage("image/png", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.bitmap:
											case ImageFormat.bitmapP1:
											case ImageFormat.bitmapP2:
											case ImageFormat.bitmapColor:
											case ImageFormat.headerBM:
											case ImageFormat.headerBMLE:
												p.writeSuccessImage("image/bmp", dataResourceStream.Length.ToString());
												break;
										}
									}
					    
									// Check for the second front image.
									else if (newURL.ToUpper().Contains("F2")) 
									{	    			
										// Check the image format.
										switch(EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format)
										{
											case ImageFormat.jpegBack:
											case ImageFormat.tiffBack:
											case ImageFormat.tiffDecimal:
												break;
											case ImageFormat.tiff:
											case ImageFormat.tiffG3i:
											case ImageFormat.tiffG3iColor:
											case ImageFormat.tiffG4i:
											case ImageFormat.tiffG4iColor:
											case ImageFormat.tiffGray:
											case ImageFormat.tiffGrey:
											case ImageFormat.tiffP1:
											case ImageFormat.tiffP2:
											case ImageFormat.tiffSFGG4:
											case ImageFormat.tiffSFGG4Color:
											case ImageFormat.headerDS:
												p.writeSuccessImage("image/tiff", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.jpeg:
											case ImageFormat.jpegColor:
											case ImageFormat.jpegGray:
											case ImageFormat.jpegGrey:
											case ImageFormat.jpegHigh:
											case ImageFormat.headerJS:
												p.writeSuccessImage("image/jpeg", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.pngColor:
											case ImageFormat.pngGray:
											case ImageFormat.pngGrey:
												p.writeSuccessImage("image/png", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.bitmap:
											case ImageFormat.bitmapP1:
											case ImageFormat.bitmapP2:
											case ImageFormat.bitmapColor:
											case ImageFormat.headerBM:
											case ImageFormat.headerBMLE:
												p.writeSuccessImage("image/bmp", dataResourceStream.Length.ToString());
												break;
										}
									}
						
									// Check for the first rear image.
									else if (newURL.ToUpper().Contains("R1")) 
									{	    			
										// Check the image format.
										switch(EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format)
										{
											case ImageFormat.tiff:
											case ImageFormat.tiffG3i:
											case ImageFormat.tiffG3iColor:
											case ImageFormat.tiffG4i:
											case ImageFormat.tiffG4iColor:
											case ImageFormat.tiffGray:
											case ImageFormat.tiffGrey:
											case ImageFormat.tiffP1:
											case ImageFormat.tiffP2:
											case ImageFormat.tiffSFGG4:
											case ImageFormat.tiffSFGG4Color:
												p.writeSuccessImage("image/tiff", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.jpeg:
											case ImageFormat.jpegColor:
											case ImageFormat.jpegGray:
											case ImageFormat.jpegGrey:
											case ImageFormat.jpegHigh:
												p.writeSuccessImage("image/jpeg", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.pngColor:
											case ImageFormat.pngGray:
											case ImageFormat.pngGrey:
												p.writeSuccessImage("image/png", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.bitmap:
											case ImageFormat.bitmapP1:
											case ImageFormat.bitmapP2:
											case ImageFormat.bitmapColor:
												p.writeSuccessImage("image/bmp", dataResourceStream.Length.ToString());
												break;
										}
									}
						
									// Check for the second rear image.  This currently doesn't exist.
									else if (newURL.ToUpper().Contains("R2")) 
									{	    			
										// Check the image format.
										switch(EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format)
										{
											case ImageFormat.tiff:
											case ImageFormat.tiffG3i:
											case ImageFormat.tiffG3iColor:
											case ImageFormat.tiffG4i:
											case ImageFormat.tiffG4iColor:
											case ImageFormat.tiffGray:
											case ImageFormat.tiffGrey:
											case ImageFormat.tiffP1:
											case ImageFormat.tiffP2:
											case ImageFormat.tiffSFGG4:
											case ImageFormat.tiffSFGG4Color:
												p.writeSuccessImage("image/tiff", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.jpeg:
											case ImageFormat.jpegColor:
											case ImageFormat.jpegGray:
											case ImageFormat.jpegGrey:
											case ImageFormat.jpegHigh:
												p.writeSuccessImage("image/jpeg", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.pngColor:
											case ImageFormat.pngGray:
											case ImageFormat.pngGrey:
												p.writeSuccessImage("image/png", dataResourceStream.Length.ToString());
												break;
											case ImageFormat.bitmap:
											case ImageFormat.bitmapP1:
											case ImageFormat.bitmapP2:
											case ImageFormat.bitmapColor:
												p.writeSuccessImage("image/bmp", dataResourceStream.Length.ToString());
												break;
										}
									}
		
									// Send back the image file.
									Byte[] bytImageResource = new Byte[dataResourceStream.Length];
									dataResourceStream.Read(bytImageResource, 0, (int)dataResourceStream.Length);
									p.outputStream.BaseStream.Write(bytImageResource, 0, bytImageResource.Length);
									bytImageResource = null;
		
									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote image to stream.");
								}
								Thread.Sleep(100);
							}
						} 
						else 
						{
							// Write failure.
							p.writeFailure(510, "Another application is currently connected.");
							p.outputStream.Write("Another application is currently connected.");
							p.outputStream.BaseStream.Flush();
						}
					} 
					else 
					{
						// Check whether the resource is allowed and get its MIME type.
						string strResourceMimeType = this.IsUrlAllowed(newURL.ToUpper());

						// Check if it's the index page.
						if (newURL.ToUpper() == "" || newURL.ToUpper() == "/") 
						{
							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Handling: (NO_URL).  Loading /default.html");

							// Check that the web GUI hasn't locked the access and not invoking the /disconnect command.
							if (EverNextRef.AppInstId == "EV_EN_INT" && EverNextRef.CurrentDeviceState != "Offline")
							{
								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Web GUI instance was or is connected without being disconnected.  Automatically disconnecting and setting for an 'Available for connection' state.");

								// Check if we are in the Online state.  If we are in the Feeding state, stop feeding before restarting.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if we are in the 'Online' state.");

								// If we are feeding or in the exception state, stop feeding and continue shutting down and releasing the device.  NOTE:  It is possible
								// to be in an exception state and not feeding when the track runs out of paper or a subsystem drops.  In the /stop call these subsystem
								// states are detected and manually overridden by the server (causes state = EXCEPTION).  Must do the same thing here to make sure the 
								// state returned is valid.
								if (EverNextRef.CurrentDeviceState.ToUpper() == "FEEDING" || EverNextRef.CurrentDeviceState.ToUpper() == "EXCEPTION")
								{
									// Tracing.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current device state: " + EverNextRef.CurrentDeviceState + ".  Attempting to stop feeding before shutting down and releasing the scanner.");

									// Attempt to stop the device.  Unlike the /stop message, if it fails we continue to shutdown and release the device.
									if (VisionAPIClass.VxApiStopFeeding(1) != functionsuccess) 
									{
										// Log the failure to stop and continue shutdown.
										Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempt to stop feeding during /default.html failed.  Continuing to disconnect scanner.");
									}
								}

								// Shut down.
								if(VisionAPIClass.VxApiShutDown(1) == functionsuccess) 
								{
									// Set device id.
									EverNextRef.CurrentDeviceId = 0;

									// Clear the app inst id app data in background.
									ArrayList alAdditionalParams = new ArrayList();
									alAdditionalParams.Add("EV_EN_INT");
									Thread backgroundStateCleanup = new Thread(new ParameterizedThreadStart(RemoveAppInstData));
									backgroundStateCleanup.Start(alAdditionalParams);

									// Reset the XML data.
									EverNextRef.AppInstId = "";
									EverNextRef.XMLDocumentList = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents></Documents>";
									EverNextRef.DeviceInformationXml = "";

									// Free the library from memory.
									VisionAPIClass.VxApiFreeLibrary();

									// Set the state to offline.
									EverNextRef.CurrentDeviceState = "Offline";

									// Start a new log cycle (starting is done upon client connect).
									Thread backgroundEndWorkflowThread = new Thread(new ThreadStart(StartNewLogCycle));
									backgroundEndWorkflowThread.Start();
								
								}
							}

							// Reset.
							string htmlText = "";

							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "loading page from resource.");

							// Read the resource from the embedded web interface.
							using (Stream webResourceStream = webinterfaceassem.GetManifestResourceStream("Eldalix.Everest.default.html")) 
							{
								using (StreamReader webResourceStreamReader = new StreamReader(webResourceStream)) 
								{
									// Read the html resource in as a string.
									htmlText = webResourceStreamReader.ReadToEnd();

									// Append the version string.
									FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo("/usr/local/bin/everestengine/EverestEngine.exe");
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Eldalix Everest Engine, " + fvi.ProductVersion + ", " + fvi.LegalCopyright);
									htmlText = htmlText.Replace("{CURRENTENGINEVERSION}", fvi.ProductVersion);

									// Check if we're available for connection or not.
									if (EverNextRef.AppInstId == "" || EverNextRef.AppInstId == "EV_EN_INT")
									{
										htmlText = htmlText.Replace("{CURRENTENGINESTATUS}", "Available for connection.");
										htmlText = htmlText.Replace("{OVERRIDEINFO}", "");
									}
									else
									{
										htmlText = htmlText.Replace("{CURRENTENGINESTATUS}", "An application is currently using the engine.");
										htmlText = htmlText.Replace("<button id=\"scanStop\" type=\"button\" onclick=\"connectDisconnect()\">Connect & Scan</button>&nbsp;&nbsp;"
											+ "<button id=\"freeTrack\" type=\"button\" disabled=\"true\" onclick=\"freeTrack()\">Free Track</button>", "");
										htmlText = htmlText.Replace("{OVERRIDEINFO}", "<BR><BR>Enter override key: <input type=\"password\" id=\"overridekey\" size=\"20\">&nbsp;<button id=\"override\" type=\"button\" onclick=\"override()\">Override</button><BR>");
									}

									// Set the TIFF output image file format.  Since HTML5 doesn't support dynamic TIFF presentation, change the MIME type
									// to image/jpeg if the flag is set to true.
									if (EverNextRef.BrowserImageCompatibilityEnabled)
									{
										htmlText = htmlText.Replace("{TIFFMIMEVAL}", "image/jpeg");
									}
									else
									{
										htmlText = htmlText.Replace("{TIFFMIMEVAL}", "image/tiff");
									}

									// Set the item list URL.
									if (EverNextRef.BackCompatEnabled)
									{
										htmlText = htmlText.Replace("{GETITEMLISTURL}", "/getitemlist");
									}
									else
									{
										htmlText = htmlText.Replace("{GETITEMLISTURL}", "/getitemlist.xml");
									}

									// Load the GUI state from the saved web interface file.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Loading last GUI state.");
									htmlText = LoadGuiState(htmlText);

									// Check if extended imaging was available.
									Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if extended imaging is available.");
									if (EverNextRef.ExtendedImagingAvailable)
									{
										Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Previous state does not exist.  Setting default values.");
										htmlText = htmlText.Replace("{SAVEDIRECTORY}", "/Users/Shared/EEOutput/{YYYY}{MM}{DD}");
									}
									else
									{
										Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Extended imaging is not available.  Cleaning output directory path default.");
										htmlText = htmlText.Replace("{SAVEDIRECTORY}", "");
									}
								}
							}


							// Write success header.
							p.writeSuccess();
							p.outputStream.Write(htmlText);
						}
						else if (strResourceMimeType != "")
						{
							newURL = newURL.Replace("/", ""); 

							// Tracing.
							Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "loading icon from resource.");

							// Read the resource from the embedded web interface.
							using (Stream webResourceStream = webinterfaceassem.GetManifestResourceStream("Eldalix.Everest." + newURL)) 
							{
								// Write success header.
								p.writeSuccessImage(strResourceMimeType, webResourceStream.Length.ToString());

								// Create a byte array to hold the resource.
								Byte[] bytImageResource = new Byte[webResourceStream.Length];

								// Read the resource into bytes.
								webResourceStream.Read(bytImageResource, 0, (int)webResourceStream.Length);

								// Write the data to the stream.
								p.outputStream.BaseStream.Write(bytImageResource, 0, bytImageResource.Length);

								// Tracing.
								Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Wrote file to stream.");
								webResourceStream.Close();
							}
						} 
						else 
						{
							// Write failure.
							p.writeFailure(404, "The requested resource is either not found or not available.  Resource: " + newURL);
							p.outputStream.Write("The requested resource is either not found or not available.  Resource: " + newURL);
							p.outputStream.BaseStream.Flush();
						}
					}
		}

			#endregion

		}

		// Resolve a requested data file path and make sure it stays inside the Output folder.
		private string GetOutputFilePath(string relativePath)
		{
			string strOutputFolder = Path.GetFullPath(GetEverestPath() + dirslash + "Output");
			string strFullPath = Path.GetFullPath(GetEverestPath() + dirslash + "Output" + relativePath);
			string strOutputPrefix = strOutputFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

			if (!strFullPath.StartsWith(strOutputPrefix, StringComparison.Ordinal))
			{
				throw new FileNotFoundException("The requested resource is either not found or not available.", relativePath);
			}

			return strFullPath;
		}
	}
}
