namespace DSCommon.SlideService {
    using System.Diagnostics;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SlideReaderSoapClient : System.ServiceModel.ClientBase<DSCommon.SlideService.SlideReaderSoap>, DSCommon.SlideService.SlideReaderSoap {
        
        /// <remarks/>
        public SlideReaderSoapClient() {
        }
        
        /// <remarks/>
        public SlideReaderSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public SlideReaderSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public SlideReaderSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public SlideReaderSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.OpenSlideResponse DSCommon.SlideService.SlideReaderSoap.OpenSlide(DSCommon.SlideService.OpenSlideRequest request) {
            return base.Channel.OpenSlide(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.SlideInfo OpenSlide(int slideId, ref int result) {
            DSCommon.SlideService.OpenSlideRequest inValue = new DSCommon.SlideService.OpenSlideRequest();
            inValue.Body = new DSCommon.SlideService.OpenSlideRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.result = result;
            DSCommon.SlideService.OpenSlideResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).OpenSlide(inValue);
            result = retVal.Body.result;
            return retVal.Body.OpenSlideResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.OpenSlideWithPasswordResponse DSCommon.SlideService.SlideReaderSoap.OpenSlideWithPassword(DSCommon.SlideService.OpenSlideWithPasswordRequest request) {
            return base.Channel.OpenSlideWithPassword(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.SlideInfo OpenSlideWithPassword(int slideId, string password, ref int result) {
            DSCommon.SlideService.OpenSlideWithPasswordRequest inValue = new DSCommon.SlideService.OpenSlideWithPasswordRequest();
            inValue.Body = new DSCommon.SlideService.OpenSlideWithPasswordRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.password = password;
            inValue.Body.result = result;
            DSCommon.SlideService.OpenSlideWithPasswordResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).OpenSlideWithPassword(inValue);
            result = retVal.Body.result;
            return retVal.Body.OpenSlideWithPasswordResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.OpenSlideWithTokenResponse DSCommon.SlideService.SlideReaderSoap.OpenSlideWithToken(DSCommon.SlideService.OpenSlideWithTokenRequest request) {
            return base.Channel.OpenSlideWithToken(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.SlideInfo OpenSlideWithToken(int slideId, string token, ref int result) {
            DSCommon.SlideService.OpenSlideWithTokenRequest inValue = new DSCommon.SlideService.OpenSlideWithTokenRequest();
            inValue.Body = new DSCommon.SlideService.OpenSlideWithTokenRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.token = token;
            inValue.Body.result = result;
            DSCommon.SlideService.OpenSlideWithTokenResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).OpenSlideWithToken(inValue);
            result = retVal.Body.result;
            return retVal.Body.OpenSlideWithTokenResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.OpenSlideTestResponse DSCommon.SlideService.SlideReaderSoap.OpenSlideTest(DSCommon.SlideService.OpenSlideTestRequest request) {
            return base.Channel.OpenSlideTest(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.SlideInfo OpenSlideTest(int slideId) {
            DSCommon.SlideService.OpenSlideTestRequest inValue = new DSCommon.SlideService.OpenSlideTestRequest();
            inValue.Body = new DSCommon.SlideService.OpenSlideTestRequestBody();
            inValue.Body.slideId = slideId;
            DSCommon.SlideService.OpenSlideTestResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).OpenSlideTest(inValue);
            return retVal.Body.OpenSlideTestResult;
        }
        
        /// <remarks/>
        public void CloseSlide(int slideId) {
            base.Channel.CloseSlide(slideId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideTileImageDataResponse DSCommon.SlideService.SlideReaderSoap.GetSlideTileImageData(DSCommon.SlideService.GetSlideTileImageDataRequest request) {
            return base.Channel.GetSlideTileImageData(request);
        }
        
        /// <remarks/>
        public byte[] GetSlideTileImageData(int slideId, int imageId, int layerIndex, int row, int col, ref int result) {
            DSCommon.SlideService.GetSlideTileImageDataRequest inValue = new DSCommon.SlideService.GetSlideTileImageDataRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideTileImageDataRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            inValue.Body.result = result;
            DSCommon.SlideService.GetSlideTileImageDataResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideTileImageData(inValue);
            result = retVal.Body.result;
            return retVal.Body.GetSlideTileImageDataResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetJpeg2kSlideTileImageDataResponse DSCommon.SlideService.SlideReaderSoap.GetJpeg2kSlideTileImageData(DSCommon.SlideService.GetJpeg2kSlideTileImageDataRequest request) {
            return base.Channel.GetJpeg2kSlideTileImageData(request);
        }
        
        /// <remarks/>
        public byte[] GetJpeg2kSlideTileImageData(int slideId, int imageId, int layerIndex, int row, int col, ref int result) {
            DSCommon.SlideService.GetJpeg2kSlideTileImageDataRequest inValue = new DSCommon.SlideService.GetJpeg2kSlideTileImageDataRequest();
            inValue.Body = new DSCommon.SlideService.GetJpeg2kSlideTileImageDataRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            inValue.Body.result = result;
            DSCommon.SlideService.GetJpeg2kSlideTileImageDataResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetJpeg2kSlideTileImageData(inValue);
            result = retVal.Body.result;
            return retVal.Body.GetJpeg2kSlideTileImageDataResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideTierTileImageDataResponse DSCommon.SlideService.SlideReaderSoap.GetSlideTierTileImageData(DSCommon.SlideService.GetSlideTierTileImageDataRequest request) {
            return base.Channel.GetSlideTierTileImageData(request);
        }
        
        /// <remarks/>
        public byte[] GetSlideTierTileImageData(int slideId, int imageId, int tierIndex, int layerIndex, int row, int col, ref int result) {
            DSCommon.SlideService.GetSlideTierTileImageDataRequest inValue = new DSCommon.SlideService.GetSlideTierTileImageDataRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideTierTileImageDataRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.tierIndex = tierIndex;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            inValue.Body.result = result;
            DSCommon.SlideService.GetSlideTierTileImageDataResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideTierTileImageData(inValue);
            result = retVal.Body.result;
            return retVal.Body.GetSlideTierTileImageDataResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideTierTileImageDataCroppedResponse DSCommon.SlideService.SlideReaderSoap.GetSlideTierTileImageDataCropped(DSCommon.SlideService.GetSlideTierTileImageDataCroppedRequest request) {
            return base.Channel.GetSlideTierTileImageDataCropped(request);
        }
        
        /// <remarks/>
        public byte[] GetSlideTierTileImageDataCropped(int slideId, int imageId, int tierIndex, int layerIndex, int row, int col, ref int result) {
            DSCommon.SlideService.GetSlideTierTileImageDataCroppedRequest inValue = new DSCommon.SlideService.GetSlideTierTileImageDataCroppedRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideTierTileImageDataCroppedRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.tierIndex = tierIndex;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            inValue.Body.result = result;
            DSCommon.SlideService.GetSlideTierTileImageDataCroppedResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideTierTileImageDataCropped(inValue);
            result = retVal.Body.result;
            return retVal.Body.GetSlideTierTileImageDataCroppedResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataResponse DSCommon.SlideService.SlideReaderSoap.GetJpeg2kSlideTierTileImageData(DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataRequest request) {
            return base.Channel.GetJpeg2kSlideTierTileImageData(request);
        }
        
        /// <remarks/>
        public byte[] GetJpeg2kSlideTierTileImageData(int slideId, int imageId, int tierIndex, int layerIndex, int row, int col, ref int result) {
            DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataRequest inValue = new DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataRequest();
            inValue.Body = new DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.tierIndex = tierIndex;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            inValue.Body.result = result;
            DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetJpeg2kSlideTierTileImageData(inValue);
            result = retVal.Body.result;
            return retVal.Body.GetJpeg2kSlideTierTileImageDataResult;
        }

        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideTileImageDataTestResponse DSCommon.SlideService.SlideReaderSoap.GetSlideTileImageDataTest(DSCommon.SlideService.GetSlideTileImageDataTestRequest request) {
            return base.Channel.GetSlideTileImageDataTest(request);
        }
        
        /// <remarks/>
        public byte[] GetSlideTileImageDataTest(int slideId, int imageId, int layerIndex, int row, int col) {
            DSCommon.SlideService.GetSlideTileImageDataTestRequest inValue = new DSCommon.SlideService.GetSlideTileImageDataTestRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideTileImageDataTestRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            DSCommon.SlideService.GetSlideTileImageDataTestResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideTileImageDataTest(inValue);
            return retVal.Body.GetSlideTileImageDataTestResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetCropedSlideTileImageDataResponse DSCommon.SlideService.SlideReaderSoap.GetCropedSlideTileImageData(DSCommon.SlideService.GetCropedSlideTileImageDataRequest request) {
            return base.Channel.GetCropedSlideTileImageData(request);
        }
        
        /// <remarks/>
        public byte[] GetCropedSlideTileImageData(int slideId, int imageId, int layerIndex, int row, int col, ref int result) {
            DSCommon.SlideService.GetCropedSlideTileImageDataRequest inValue = new DSCommon.SlideService.GetCropedSlideTileImageDataRequest();
            inValue.Body = new DSCommon.SlideService.GetCropedSlideTileImageDataRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.layerIndex = layerIndex;
            inValue.Body.row = row;
            inValue.Body.col = col;
            inValue.Body.result = result;
            DSCommon.SlideService.GetCropedSlideTileImageDataResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetCropedSlideTileImageData(inValue);
            result = retVal.Body.result;
            return retVal.Body.GetCropedSlideTileImageDataResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetThumbnailImageBufferResponse DSCommon.SlideService.SlideReaderSoap.GetThumbnailImageBuffer(DSCommon.SlideService.GetThumbnailImageBufferRequest request) {
            return base.Channel.GetThumbnailImageBuffer(request);
        }
        
        /// <remarks/>
        public byte[] GetThumbnailImageBuffer(int slideId, int imageId, int width, int height) {
            DSCommon.SlideService.GetThumbnailImageBufferRequest inValue = new DSCommon.SlideService.GetThumbnailImageBufferRequest();
            inValue.Body = new DSCommon.SlideService.GetThumbnailImageBufferRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.width = width;
            inValue.Body.height = height;
            DSCommon.SlideService.GetThumbnailImageBufferResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetThumbnailImageBuffer(inValue);
            return retVal.Body.GetThumbnailImageBufferResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.UpdateSubImageInfoResponse DSCommon.SlideService.SlideReaderSoap.UpdateSubImageInfo(DSCommon.SlideService.UpdateSubImageInfoRequest request) {
            return base.Channel.UpdateSubImageInfo(request);
        }
        
        /// <remarks/>
        public void UpdateSubImageInfo(int slideId, DSCommon.SlideService.ImageBriefInfo[] subImgInfos) {
            DSCommon.SlideService.UpdateSubImageInfoRequest inValue = new DSCommon.SlideService.UpdateSubImageInfoRequest();
            inValue.Body = new DSCommon.SlideService.UpdateSubImageInfoRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.subImgInfos = subImgInfos;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).UpdateSubImageInfo(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.CaptureImageResponse DSCommon.SlideService.SlideReaderSoap.CaptureImage(DSCommon.SlideService.CaptureImageRequest request) {
            return base.Channel.CaptureImage(request);
        }
        
        /// <remarks/>
        public byte[] CaptureImage(int slideId, int imageId, double scale, int x, int y, int width, int height) {
            DSCommon.SlideService.CaptureImageRequest inValue = new DSCommon.SlideService.CaptureImageRequest();
            inValue.Body = new DSCommon.SlideService.CaptureImageRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.scale = scale;
            inValue.Body.x = x;
            inValue.Body.y = y;
            inValue.Body.width = width;
            inValue.Body.height = height;
            DSCommon.SlideService.CaptureImageResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).CaptureImage(inValue);
            return retVal.Body.CaptureImageResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideCaptureImageUrlsResponse DSCommon.SlideService.SlideReaderSoap.GetSlideCaptureImageUrls(DSCommon.SlideService.GetSlideCaptureImageUrlsRequest request) {
            return base.Channel.GetSlideCaptureImageUrls(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.ArrayOfString GetSlideCaptureImageUrls(string barcode) {
            DSCommon.SlideService.GetSlideCaptureImageUrlsRequest inValue = new DSCommon.SlideService.GetSlideCaptureImageUrlsRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideCaptureImageUrlsRequestBody();
            inValue.Body.barcode = barcode;
            DSCommon.SlideService.GetSlideCaptureImageUrlsResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideCaptureImageUrls(inValue);
            return retVal.Body.GetSlideCaptureImageUrlsResult;
        }

        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetAnnotationsResponse DSCommon.SlideService.SlideReaderSoap.GetAnnotations(DSCommon.SlideService.GetAnnotationsRequest request) {
            return base.Channel.GetAnnotations(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.ImageAnnotation GetAnnotations(int slideId, int imgId) {
            DSCommon.SlideService.GetAnnotationsRequest inValue = new DSCommon.SlideService.GetAnnotationsRequest();
            inValue.Body = new DSCommon.SlideService.GetAnnotationsRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imgId = imgId;
            DSCommon.SlideService.GetAnnotationsResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetAnnotations(inValue);
            return retVal.Body.GetAnnotationsResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.UpdateAnnotationsResponse DSCommon.SlideService.SlideReaderSoap.UpdateAnnotations(DSCommon.SlideService.UpdateAnnotationsRequest request) {
            return base.Channel.UpdateAnnotations(request);
        }
        
        /// <remarks/>
        public void UpdateAnnotations(int slideId, int imageId, DSCommon.SlideService.AnnotationInfo[] annotations) {
            DSCommon.SlideService.UpdateAnnotationsRequest inValue = new DSCommon.SlideService.UpdateAnnotationsRequest();
            inValue.Body = new DSCommon.SlideService.UpdateAnnotationsRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.annotations = annotations;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).UpdateAnnotations(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.AddVoiceFileResponse DSCommon.SlideService.SlideReaderSoap.AddVoiceFile(DSCommon.SlideService.AddVoiceFileRequest request) {
            return base.Channel.AddVoiceFile(request);
        }
        
        /// <remarks/>
        public void AddVoiceFile(DSCommon.SlideService.VoiceFile voiceFile) {
            DSCommon.SlideService.AddVoiceFileRequest inValue = new DSCommon.SlideService.AddVoiceFileRequest();
            inValue.Body = new DSCommon.SlideService.AddVoiceFileRequestBody();
            inValue.Body.voiceFile = voiceFile;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).AddVoiceFile(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.ReadVoiceFileResponse DSCommon.SlideService.SlideReaderSoap.ReadVoiceFile(DSCommon.SlideService.ReadVoiceFileRequest request) {
            return base.Channel.ReadVoiceFile(request);
        }
        
        /// <remarks/>
        public byte[] ReadVoiceFile(int slideId, int imageId, string path) {
            DSCommon.SlideService.ReadVoiceFileRequest inValue = new DSCommon.SlideService.ReadVoiceFileRequest();
            inValue.Body = new DSCommon.SlideService.ReadVoiceFileRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imageId = imageId;
            inValue.Body.path = path;
            DSCommon.SlideService.ReadVoiceFileResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).ReadVoiceFile(inValue);
            return retVal.Body.ReadVoiceFileResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.UpdateSlideAnnotationsResponse DSCommon.SlideService.SlideReaderSoap.UpdateSlideAnnotations(DSCommon.SlideService.UpdateSlideAnnotationsRequest request) {
            return base.Channel.UpdateSlideAnnotations(request);
        }
        
        /// <remarks/>
        public void UpdateSlideAnnotations(int slideId, DSCommon.SlideService.AnnotationInfo[] annotations) {
            DSCommon.SlideService.UpdateSlideAnnotationsRequest inValue = new DSCommon.SlideService.UpdateSlideAnnotationsRequest();
            inValue.Body = new DSCommon.SlideService.UpdateSlideAnnotationsRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.annotations = annotations;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).UpdateSlideAnnotations(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.ReadAnnotationDocumentResponse DSCommon.SlideService.SlideReaderSoap.ReadAnnotationDocument(DSCommon.SlideService.ReadAnnotationDocumentRequest request) {
            return base.Channel.ReadAnnotationDocument(request);
        }
        
        /// <remarks/>
        public string ReadAnnotationDocument(int slideId, int imgId) {
            DSCommon.SlideService.ReadAnnotationDocumentRequest inValue = new DSCommon.SlideService.ReadAnnotationDocumentRequest();
            inValue.Body = new DSCommon.SlideService.ReadAnnotationDocumentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imgId = imgId;
            DSCommon.SlideService.ReadAnnotationDocumentResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).ReadAnnotationDocument(inValue);
            return retVal.Body.ReadAnnotationDocumentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.ReadAnnotationDocumentWithTokenResponse DSCommon.SlideService.SlideReaderSoap.ReadAnnotationDocumentWithToken(DSCommon.SlideService.ReadAnnotationDocumentWithTokenRequest request) {
            return base.Channel.ReadAnnotationDocumentWithToken(request);
        }
        
        /// <remarks/>
        public string ReadAnnotationDocumentWithToken(int slideId, int imgId, string token) {
            DSCommon.SlideService.ReadAnnotationDocumentWithTokenRequest inValue = new DSCommon.SlideService.ReadAnnotationDocumentWithTokenRequest();
            inValue.Body = new DSCommon.SlideService.ReadAnnotationDocumentWithTokenRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imgId = imgId;
            inValue.Body.token = token;
            DSCommon.SlideService.ReadAnnotationDocumentWithTokenResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).ReadAnnotationDocumentWithToken(inValue);
            return retVal.Body.ReadAnnotationDocumentWithTokenResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.UpdateAnnotationDocumentResponse DSCommon.SlideService.SlideReaderSoap.UpdateAnnotationDocument(DSCommon.SlideService.UpdateAnnotationDocumentRequest request) {
            return base.Channel.UpdateAnnotationDocument(request);
        }
        
        /// <remarks/>
        public void UpdateAnnotationDocument(int slideId, int imgId, string doc) {
            DSCommon.SlideService.UpdateAnnotationDocumentRequest inValue = new DSCommon.SlideService.UpdateAnnotationDocumentRequest();
            inValue.Body = new DSCommon.SlideService.UpdateAnnotationDocumentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imgId = imgId;
            inValue.Body.doc = doc;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).UpdateAnnotationDocument(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.ReadImageAdjustmentDocumentResponse DSCommon.SlideService.SlideReaderSoap.ReadImageAdjustmentDocument(DSCommon.SlideService.ReadImageAdjustmentDocumentRequest request) {
            return base.Channel.ReadImageAdjustmentDocument(request);
        }
        
        /// <remarks/>
        public string ReadImageAdjustmentDocument(int slideId, int imgId) {
            DSCommon.SlideService.ReadImageAdjustmentDocumentRequest inValue = new DSCommon.SlideService.ReadImageAdjustmentDocumentRequest();
            inValue.Body = new DSCommon.SlideService.ReadImageAdjustmentDocumentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imgId = imgId;
            DSCommon.SlideService.ReadImageAdjustmentDocumentResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).ReadImageAdjustmentDocument(inValue);
            return retVal.Body.ReadImageAdjustmentDocumentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.UpdateImageAdjustmentDocumentResponse DSCommon.SlideService.SlideReaderSoap.UpdateImageAdjustmentDocument(DSCommon.SlideService.UpdateImageAdjustmentDocumentRequest request) {
            return base.Channel.UpdateImageAdjustmentDocument(request);
        }
        
        /// <remarks/>
        public void UpdateImageAdjustmentDocument(int slideId, int imgId, string doc) {
            DSCommon.SlideService.UpdateImageAdjustmentDocumentRequest inValue = new DSCommon.SlideService.UpdateImageAdjustmentDocumentRequest();
            inValue.Body = new DSCommon.SlideService.UpdateImageAdjustmentDocumentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.imgId = imgId;
            inValue.Body.doc = doc;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).UpdateImageAdjustmentDocument(inValue);
        }
        
        /// <remarks/>
        public int GetSlidePermission(int slideId) {
            return base.Channel.GetSlidePermission(slideId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlidePermissionByTokenResponse DSCommon.SlideService.SlideReaderSoap.GetSlidePermissionByToken(DSCommon.SlideService.GetSlidePermissionByTokenRequest request) {
            return base.Channel.GetSlidePermissionByToken(request);
        }
        
        /// <remarks/>
        public int GetSlidePermissionByToken(int slideId, string token) {
            DSCommon.SlideService.GetSlidePermissionByTokenRequest inValue = new DSCommon.SlideService.GetSlidePermissionByTokenRequest();
            inValue.Body = new DSCommon.SlideService.GetSlidePermissionByTokenRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.token = token;
            DSCommon.SlideService.GetSlidePermissionByTokenResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlidePermissionByToken(inValue);
            return retVal.Body.GetSlidePermissionByTokenResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideAttachmentNamesResponse DSCommon.SlideService.SlideReaderSoap.GetSlideAttachmentNames(DSCommon.SlideService.GetSlideAttachmentNamesRequest request) {
            return base.Channel.GetSlideAttachmentNames(request);
        }
        
        /// <remarks/>
        public DSCommon.SlideService.ArrayOfString GetSlideAttachmentNames(int slideId) {
            DSCommon.SlideService.GetSlideAttachmentNamesRequest inValue = new DSCommon.SlideService.GetSlideAttachmentNamesRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideAttachmentNamesRequestBody();
            inValue.Body.slideId = slideId;
            DSCommon.SlideService.GetSlideAttachmentNamesResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideAttachmentNames(inValue);
            return retVal.Body.GetSlideAttachmentNamesResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.GetSlideAttachmentResponse DSCommon.SlideService.SlideReaderSoap.GetSlideAttachment(DSCommon.SlideService.GetSlideAttachmentRequest request) {
            return base.Channel.GetSlideAttachment(request);
        }
        
        /// <remarks/>
        public byte[] GetSlideAttachment(int slideId, string attachName, bool isThumbnail) {
            DSCommon.SlideService.GetSlideAttachmentRequest inValue = new DSCommon.SlideService.GetSlideAttachmentRequest();
            inValue.Body = new DSCommon.SlideService.GetSlideAttachmentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.attachName = attachName;
            inValue.Body.isThumbnail = isThumbnail;
            DSCommon.SlideService.GetSlideAttachmentResponse retVal = ((DSCommon.SlideService.SlideReaderSoap)(this)).GetSlideAttachment(inValue);
            return retVal.Body.GetSlideAttachmentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.AddSlideAttachmentResponse DSCommon.SlideService.SlideReaderSoap.AddSlideAttachment(DSCommon.SlideService.AddSlideAttachmentRequest request) {
            return base.Channel.AddSlideAttachment(request);
        }
        
        /// <remarks/>
        public void AddSlideAttachment(int slideId, string attachName, byte[] data, bool isIncreasing) {
            DSCommon.SlideService.AddSlideAttachmentRequest inValue = new DSCommon.SlideService.AddSlideAttachmentRequest();
            inValue.Body = new DSCommon.SlideService.AddSlideAttachmentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.attachName = attachName;
            inValue.Body.data = data;
            inValue.Body.isIncreasing = isIncreasing;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).AddSlideAttachment(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSCommon.SlideService.DeleteSlideAttachmentResponse DSCommon.SlideService.SlideReaderSoap.DeleteSlideAttachment(DSCommon.SlideService.DeleteSlideAttachmentRequest request) {
            return base.Channel.DeleteSlideAttachment(request);
        }
        
        /// <remarks/>
        public void DeleteSlideAttachment(int slideId, string attachName) {
            DSCommon.SlideService.DeleteSlideAttachmentRequest inValue = new DSCommon.SlideService.DeleteSlideAttachmentRequest();
            inValue.Body = new DSCommon.SlideService.DeleteSlideAttachmentRequestBody();
            inValue.Body.slideId = slideId;
            inValue.Body.attachName = attachName;
            ((DSCommon.SlideService.SlideReaderSoap)(this)).DeleteSlideAttachment(inValue);
        }
    }
}
